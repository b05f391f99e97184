/*
 * Runs the game's state flow: Awake reads remote config into AdManager, UIManager and the player,
 * startGame picks a camera speed from speedList and the saved level cycle, and gameOver, nextLevel
 * and resetGame move between losing, advancing and restarting. Static flags such as isRunning are
 * shared with other classes through the class itself, and instance points at the last GameManager
 * to wake. Level results are reported to a stats server by submitStatus, but only during the first
 * level cycle and outside build mode.
 */
using EZCameraShake;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public LevelGenerator levelGenerator;
    public UIManager uiManager;
    public CameraController cameraController;
    public RateManager rateManager;
    public ParticleSystem endLevelParticle;

    /// <summary>
    /// Static, so these values survive the scene reload done by RestartButtonOnClick.
    /// </summary>
    public static bool isRunning;
    public static bool isContinueUsed;
    public static bool isAnimatingNextLevel;
    public static int rewardedUsage;
    float timer;

    public List<int> speedList = new List<int>();

    int askRateUs = 1;
    public float buildModeCamSpeed = 1; // for inspector

    void Awake()
    {
        instance = this;
        uiManager.speedUpTimer();
        GC.Collect();
        // ParseSpeeds must run before startGame or nextLevelInit index speedList.
        ParseSpeeds();
        ApplySomeFirebaseValues();

    }
    /// <summary>
    /// Each read is wrapped in its own empty catch, so a missing or unparsable key leaves that
    /// setting at its current value and does not stop the rest.
    /// </summary>
    void ApplySomeFirebaseValues()
    {

        try
        {
            AdManager.defaultAdInterval =
                (float)FirebaseRemoteConfig.GetValue("interstitial_cooldown").DoubleValue;
        }
        catch { }
        try
        {
            AdManager.remoteInitialNoAd =
                (int)FirebaseRemoteConfig.GetValue("initial_noad").DoubleValue;

        }
        catch { }
        try
        {
            AdManager.adIntervalChange =
                (float)FirebaseRemoteConfig.GetValue("ad_interval_change").DoubleValue;


        }
        catch { }
        try
        {
            uiManager.isSuccessRateInfoShown =
                FirebaseRemoteConfig.GetValue("success_rate_info_shown").StringValue.ToLower() == "true" ||
                FirebaseRemoteConfig.GetValue("success_rate_info_shown").StringValue.ToLower() == "on";
        }
        catch { }
        int trailType = 0;
        try
        {
            trailType = (int)FirebaseRemoteConfig.GetValue("trail_type").DoubleValue;
        }
        catch { }
        // trailType stays 0 when the trail_type lookup fails.
        levelGenerator.playerController.SetTrail(trailType);
    }


    public void FirstLaunchProcess()
    {
        // A cycle of -1 marks a save that has never launched; it is set to 0 and a reached report
        // is sent once.
        if (SaveLoadManager.getLevelCycle() == -1)
        {
            SaveLoadManager.setLevelCycle(0);
            StartCoroutine(submitStatus('r'));
        }
    }

    private void CancelInvinCible()
    {
        SdkManager.isInvinCible = false;
        PlayerController._instance.ShowInvincibleEffect(false);
    }

    public void startGame()
    {
        MainPanel._instance.gameObject.SetActive(false);
        print("开始游戏");
        PlayerController playerController = GameObject.Find("Player").transform.Find("Sphere").GetComponent<PlayerController>();
        playerController.gamesGoldCount = 0;
        playerController.gamesLabel.text = "本局金币：" + playerController.gamesGoldCount;
        playerController.gamesLabel.gameObject.SetActive(true);
        if (SdkManager.isInvinCible)
        {
            // Invoke finds the method by its name, so renaming CancelInvinCible silently stops the
            // 11-second invincibility from ending.
            Invoke("CancelInvinCible", 11);
            Invincible._instance.ShowinvincibleLabel();
            PlayerController._instance.ShowInvincibleEffect(true);
        }

        // Build mode uses the inspector speed, treating 0.1 or less as 1; levels below 4 use
        // speedList[1] times 0.0085, so 150 gives 1.275; later levels use the entry after the
        // cycle index divided by 100, so cycle 0 gives 150/100 = 1.5, and cycles from Count-1 up
        // reuse the last entry.
        if (BuildManager.isBuildModeActive)
            cameraController.setSpeed(buildModeCamSpeed <= 0.1f ? 1 : buildModeCamSpeed);
        
        else if (SaveLoadManager.getLevel() < 4) //first run
            cameraController.setSpeed(speedList[1] * 0.0085f);
        
        else if (SaveLoadManager.getLevelCycle() < this.speedList.Count - 1)
            cameraController.setSpeed(speedList[SaveLoadManager.getLevelCycle() + 1] / 100f);
        
        else
            cameraController.setSpeed(speedList[this.speedList.Count - 1] / 100f);

        uiManager.startGameAnim();
        isRunning = true;
    }

    void ParseSpeeds()
    {
        string arrayString;

        try
        {
            arrayString = FirebaseRemoteConfig.GetValue("speed").StringValue;
        }
        catch
        {
            arrayString = "100,150,160,170,180";
        }

        // Splits on commas and parses each piece as an integer; the fallback list is used only if
        // the lookup itself throws.
        string[] arrList = arrayString.Trim().Split(',');

        foreach (string s in arrList)
        {
            int result = int.Parse(s);
            speedList.Add(result);
        }
    }


    public void gameOver()
    {
        isRunning = false;
        StartCoroutine(submitStatus('f'));
        uiManager.gamOverAnimation(onGameOverAnimCompleted);
        levelGenerator.playerController.gameOverAnimation();
    }

    public void RestartButtonOnClick()
    {
        isRunning = false;
        levelGenerator.playerController.setActive(false);
        cameraController.resetCamera();
        SceneManager.LoadScene(1);
    }

    public void resetGame(bool isContinue = false)
    {
        if (RateManager.isCooledDown())
        {
            rateManager.Rate();
        }

        AdManager.rewardedCompleted = false;
        AdManager.rewardedOpened = false;

        // A continue keeps the current fill as the starting fill and counts another rewarded use,
        // while a fresh start clears both.
        if (isContinue)
        {
            rewardedUsage++;
            uiManager.alreadyFilled = uiManager.fillRate;
        }
        else
        {
            rewardedUsage = 0;
            uiManager.alreadyFilled = 0;
        }

        isContinueUsed = isContinue;
        uiManager.txts.successRate.gameObject.SetActive(false);

        uiManager.speedUpTimer();
        uiManager.closePercentageTexts();
        CameraShaker.Instance.cameraShakeInstances.Clear();
        cameraController.resetCamera();
        levelGenerator.destroyLevel();
        levelGenerator.playerController.setActive(true);
        uiManager.handAnimation.SetActive(true);
        uiManager.setActivePanel(uiManager.panels.pnl_menu, true);
        uiManager.resetFillAmount();
    }

    void onGameOverAnimCompleted()
    {
        if (AdManager.isRewardedReady()) // olur da gosterilemezse yeniden basla at atsin  
        {
            uiManager.openContinuePanel();
        }
        else
        {

            uiManager.openRestartPanel();
        }

    }

    public void nextLevel()
    {
        StartCoroutine(submitStatus('s'));

        endLevelParticle.Play();
        // The player switches to material 1 for the celebration, and nextLevelInit switches it
        // back to material 0 after 1.5 seconds.
        levelGenerator.playerController.GetComponent<MeshRenderer>().material = levelGenerator.playerController.playerMaterials[1];

        // Finishing a level restarts the interstitial cooldown at the remote-configured interval.
        AdManager.interstitialCooldown = AdManager.defaultAdInterval;

        AdjustManager.LogEvent("lvl" + SaveLoadManager.getLevel());
        isAnimatingNextLevel = true;
        levelGenerator.bestHeight = 0;
        uiManager.imgs.img_bar.fillAmount = 1;
        StartCoroutine("nextLevelInit");

    }

    public void OnContinueButtonClick()
    {
        AdManager.instance.showRewardedForColor();
    }

    IEnumerator nextLevelInit()
    {
        isRunning = false;
        levelGenerator.playerController.setActive(false);

        yield return new WaitForSeconds(1.5f);

        endLevelParticle.Stop();
        endLevelParticle.Clear();
        levelGenerator.playerController.GetComponent<MeshRenderer>().material = levelGenerator.playerController.playerMaterials[0];

        SaveLoadManager.increaseLevel();

        // speedList[0] is the cycle length in levels, with integer division: with 100, reaching
        // level 101 gives 100/100 = 1, which is above cycle 0, so the cycle becomes 1 and the
        // end-game panel opens instead of the next level.
        if (((SaveLoadManager.getLevel() - 1) / this.speedList[0]) > SaveLoadManager.getLevelCycle())
        {
            SaveLoadManager.setLevelCycle((SaveLoadManager.getLevel() - 1) / this.speedList[0]);

            uiManager.openEndGamePanel();
        }
        else
        {
            resetGame();
            StartCoroutine(submitStatus('r'));
        }

        yield break;
    }

    public void SubmitAfterEndGame()
    {
        StartCoroutine(submitStatus('r'));
    }

    IEnumerator submitStatus(char c)
    {
        // Reports only while the level cycle is 0 or below and build mode is off.
        if (SaveLoadManager.getLevelCycle() > 0)
            yield break;

        if (BuildManager.isBuildModeActive)
            yield break;

        string link = "http://game-stats.example/log3d.php?level=" + levelGenerator.levelNumber + "&status=";

        // Codes p and s send success, f sends fail, r sends reached, and any other code sends
        // nothing.
        if (c == 'p' || c == 's')
        {
            using (WWW www = new WWW(link + "success"))
                yield return www;
        }
        else if (c == 'f')
        {
            using (WWW www = new WWW(link + "fail"))
                yield return www;
        }
        else if (c == 'r')
        {
            using (WWW www = new WWW(link + "reached"))
                yield return www;
        }
        yield break;
    }
}
