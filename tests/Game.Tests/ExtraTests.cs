/*
 * Drives the launched game through Launch and the host's text commands to check the rate prompt,
 * the no-ads purchase, ad calls by ad type, music, the first-launch quality check and a few small
 * components. Results are read from the returned screen text, the log and PlayerPrefs. Each test
 * starts with a fresh launch, which gives it a new prefs file and a reset engine, so values saved
 * by one test never reach the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ExtraTests
{
    /// <summary>
    /// Fails a run at level 3 with no rewarded ad, so the restart panel appears after the 1.1 s
    /// wait instead of the continue panel; clicking restart then brings up the prompt.
    /// </summary>
    static string OpenRatePrompt()
    {
        Launch.ToLevel(3);
        AdNetwork.rewardedReady = false;
        Launch.FailRun();
        return Launch.Do("wait 1.1", "click btn_restart");
    }

    [Fact]
    public void FourStarsOpenTheStorePage()
    {
        string screen = OpenRatePrompt();
        Assert.Contains("[pnl_rate] btn_star0 empty, btn_star1 empty, btn_star2 empty, btn_star3 empty, btn_star4 empty, btn_rate (off)", screen);
        Assert.Equal(3, PlayerPrefs.GetInt("lastRate", 0));

        // Stars are zero-based, so btn_star3 means four stars: star3 fills, star4 stays empty and
        // btn_rate turns on.
        screen = Launch.Do("click btn_star3");
        Assert.Contains("btn_star3 filled, btn_star4 empty, btn_rate,", screen);

        // The store page opens through Application.OpenURL, which the stub logs as "open ...", so
        // the log check stands in for the browser.
        screen = Launch.Do("click btn_rate");
        Assert.True(Launch.Logged("open market://details?id=com.example.game"));
        Assert.Equal(1, PlayerPrefs.GetInt("rate", -1));
        Assert.DoesNotContain("pnl_rate", screen);
    }

    [Fact]
    public void FewerStarsAskForFeedbackThatIsMailed()
    {
        OpenRatePrompt();

        string screen = Launch.Do("click btn_star1", "click btn_rate");
        Assert.Equal(0, PlayerPrefs.GetInt("rate", -1));
        Assert.Contains("input_review [], btn_submit (off)", screen);
        Assert.DoesNotContain("btn_star", screen);

        // The newline right after btn_submit shows it is now listed without "(off)", so typing
        // text enables it.
        Assert.Contains("input_review [too hard], btn_submit\n", Launch.Do("type input_review too hard"));
        screen = Launch.Do("click btn_submit");
        string mail = Engine.log.Last(line => line.StartsWith("open mailto:"));
        Assert.StartsWith("open mailto:contact@gamestudio.example?subject=", mail);
        // The body is the typed text, URL-encoded (%20 space, %0A newline), then blank lines and
        // the device model the SystemInfo stub fixes as "Play host".
        Assert.Contains("&body=too%20hard%0A%0A%0APlay%20host%0A", mail);
        Assert.EndsWith("v1.0.3%0A", mail);
        Assert.DoesNotContain("pnl_rate", screen);
    }

    [Fact]
    public void CloseLeavesThePrompt()
    {
        OpenRatePrompt();

        // Closing the feedback form saves rate 1, not the 0 that choosing few stars saved, and
        // lastRate equals lvl (both 3), so the prompt is not cooled down.
        string screen = Launch.Do("click btn_star0", "click btn_rate", "click btn_close");

        Assert.Equal(1, PlayerPrefs.GetInt("rate", -1));
        Assert.DoesNotContain("pnl_rate", screen);
        Assert.False(RateManager.isCooledDown());
    }

    [Fact]
    public void NoAdsIsBoughtOnlyWhenTheStorePays()
    {
        Launch.ToGame();

        Launch.Do("click btn_restorePurchase", "click btn_noAds");
        Assert.False(Launch.Logged("RestorePurchases FAIL"));
        Assert.True(Launch.Logged("OnPurchaseFailed: FAIL. Product: 'cup.noad'"));
        Assert.False(PlayerPrefs.HasKey("noAds"));

        UnityPurchasing.ApproveNextPurchase();
        string screen = Launch.Do("click btn_noAds");
        Assert.Equal(1, PlayerPrefs.GetInt("noAds", 0));
        Assert.DoesNotContain("btn_noAds", screen);
        Assert.DoesNotContain("btn_restorePurchase", screen);
        Assert.True(Launch.Logged("ads: banner hidden"));
        Assert.Equal(new Rect(0, 0, 1, 1), Camera.main.rect);
    }

    [Fact]
    public void AdCallsReachTheActivityOnlyForAdTypesOneAndTwo()
    {
        Launch.ToGame();
        Assert.True(Launch.Logged("activity: GetAdNum"));

        SdkManager._instance.ShowBannerAd();
        SdkManager._instance.ShowInterseAd(1);
        Assert.False(Launch.Logged("activity: Show"));

        // "send" delivers SetAdNum with argument 2 to the SdkManager object; with adNum 2 the
        // banner call reaches the activity.
        Launch.Do("send SdkManager SetAdNum 2");
        SdkManager._instance.ShowBannerAd();
        Assert.Equal(2, SdkManager.adNum);
        Assert.True(Launch.Logged("activity: ShowBanner"));
    }

    [Theory]
    [InlineData("1", "0,0,1")]
    [InlineData("2", "1,2,3")]
    public void InterstitialsFollowFailuresByAdType(string adType, string shown)
    {
        Launch.ToGame();
        Launch.Do("send SdkManager SetAdNum " + adType);
        AdNetwork.rewardedReady = false;

        // The counts are cumulative: "0,0,1" means only the third failure showed an interstitial
        // for ad type 1, "1,2,3" that each failure did for type 2.
        string counts = "";
        for (int run = 0; run < 3; run++)
        {
            Launch.FailRun();
            Launch.Do("wait 1.1", "click btn_restart");
            counts += (run > 0 ? "," : "") + Engine.log.Count(line => line == "activity: ShowInterseAd 1");
        }

        Assert.Equal(shown, counts);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void MusicFollowsTheSavedSetting(bool savedOff, bool playing)
    {
        Launch.Fresh();
        if (savedOff)
            PlayerPrefs.SetInt("isOpenYy", 0);

        Launch.Do("wait 3.6");

        Assert.Equal(playing, GameObject.Find("SdkManager").GetComponent<AudioSource>().isPlaying);
    }

    [Theory]
    [InlineData(60, 3, 1)]
    [InlineData(40, 2, 0)]
    public void FirstLaunchQualityCheckUpgradesOnlyFastDevices(int fps, int quality, int highEnd)
    {
        Launch.Fresh();
        // Set before the splash wait, so the check, which starts at quality 2, measures 60 or 40
        // fps.
        Engine.step = 1f / fps;
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Launch.Do("wait 3.6");
        AdNetwork.rewardedReady = false;

        for (int run = 0; run < 3; run++)
        {
            Launch.FailRun();
            Launch.Do("wait 1.1", "click btn_restart");
        }

        Assert.Equal(quality, QualitySettings.GetQualityLevel());
        Assert.Equal(highEnd, PlayerPrefs.GetInt("highEnd", -1));
        // A relaunch with the saved values has no QualityController, so the check runs only once.
        Launch.Again();
        Launch.Do("wait 0.1");
        Assert.Null(Launch.Find("QualityController"));
    }

    [Fact]
    public void SmallComponentsDoTheirPart()
    {
        Launch.ToGame();
        // The overlay reports the 1/60 s step: 1000 / 60 = 16.7 ms.
        Assert.Contains("gui: 16.7 ms (60 fps)", Launch.Do("wait 2"));

        Light light = GameObject.Find("Light").GetComponent<Light>();
        float[] intensities = Enumerable.Range(0, 30).Select(frame => { Engine.Frame(); return light.intensity; }).ToArray();
        Assert.All(intensities, intensity => Assert.InRange(intensity, 0f, 6f));
        Assert.True(intensities.Distinct().Count() > 10);

        // A Creator-tagged object on line j = 1 should add three obstacles to that line within 0.1
        // s and then be destroyed; the later count leaves creator out, since it also carries an
        // Obstacle.
        int lineOne = Engine.all.Count(g => g.GetComponent<Obstacle>()?.j == 1);
        var creator = new GameObject("creator") { tag = "Creator" };
        creator.AddComponent<BoxCollider2D>();
        creator.AddComponent<Obstacle>().j = 1;
        Launch.Do("wait 0.1");
        Assert.Equal(lineOne + 3, Engine.all.Count(g => g != creator && g.GetComponent<Obstacle>()?.j == 1));
        Assert.True(creator == null);

        Launch.Do("click btn_level");
        Assert.Equal(2, PlayerPrefs.GetInt("lvl", 0));
    }
}
