/*
 * Holds ad settings in static fields and wraps the ad network: Awake sets the static instance, and
 * a watched rewarded ad resets the game with true.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public static float defaultAdInterval;
    public static float interstitialCooldown;
    public static int remoteInitialNoAd;
    public static float adIntervalChange;
    public static bool rewardedOpened;
    public static bool rewardedCompleted;

    void Awake()
    {
        instance = this;
    }

    public static bool isRewardedReady()
    {
        return AdNetwork.IsRewardedReady();
    }

    public void showRewardedForColor()
    {
        // Set before the show, so the flag is already true if the callback runs during
        // ShowRewarded.
        rewardedOpened = true;
        AdNetwork.ShowRewarded(() =>
        {
            rewardedCompleted = true;
            GameManager.instance.resetGame(true);
        });
    }

    public void HideBanner()
    {
        AdNetwork.HideBanner();
    }
}
