/*
 * Bridges to the Android activity. Awake asks the activity for the ad mode, which arrives through
 * SetAdNum, and banner and interstitial requests go out only when that mode is 1 or 2. It restores
 * the music and sound-effect switches from PlayerPrefs, defaulting both on. It also plays the
 * death sound and holds the static invincibility flag that PlayerController checks.
 */
using UnityEngine;

public class SdkManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one held here.
    /// </summary>
    public static SdkManager _instance = null;

	[HideInInspector]
	public bool isOpenYy = true;//用来控制游戏是否有音乐

	[HideInInspector]
	public bool isOpenYx = true;//用来控制游戏是否有音效

    /// <summary>
    /// Stays 0 until SetAdNum arrives, which keeps every ad call off.
    /// </summary>
    public static int adNum;
    private AudioSource BgMusic;
    
    [HideInInspector]
    public int setPanelOpenCount;//设置界面打开次数
    [HideInInspector]
    public int gameWinCount;//游戏胜利次数
    [HideInInspector]
    public int gameFaildeCount;//游戏失败次数

    /// <summary>
    /// Set by InvinCibleAwardCall; nothing in this class clears it.
    /// </summary>
    public static bool isInvinCible;//游戏无敌状态
    
    void Awake()
    {
        _instance = this;
        GetAdNum();

        // The keys are created here so that Start's GetInt reads 1 on first launch rather than the
        // default 0.
        if (!PlayerPrefs.HasKey("isOpenYy"))
            PlayerPrefs.SetInt("isOpenYy", 1);
        if (!PlayerPrefs.HasKey("isOpenYx"))
            PlayerPrefs.SetInt("isOpenYx", 1);
    }

    void Start()
    {
        BgMusic = GetComponent<AudioSource>();
        
        //音乐
        if (PlayerPrefs.GetInt("isOpenYy") == 1)
        {
            isOpenYy = true;
            BgMusicPlay();
        }
        else
        {
            isOpenYy = false;
            BgMusicPause();
        }

        //音效
        if (PlayerPrefs.GetInt("isOpenYx") == 1)
            isOpenYx = true;
        else
            isOpenYx = false;
    }
    
    //调用安卓方法

    public void GetAdNum()//获取广告
    {
        // Any exception from the Java call is caught and printed, so the caller carries on.
        try
        {
            using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj.Call("GetAdNum");
                }
            }
        }
        catch (System.Exception ex)
        {
            print("Unity调用安卓异常：" + ex.Message);
        }
    }

    public void SetAdNum(string str)//给unity传递参数（广告类型）
    {
        // int.Parse throws on a non-numeric string.
        adNum = int.Parse(str);
        print("unity呼出广告参数：" + adNum);
    }

    /// <summary>
    /// Turns invincibility on and hides the main panel's invincible button.
    /// </summary>
    public void InvinCibleAwardCall(string str)//无敌奖励回调
    {
        isInvinCible = true;
        MainPanel._instance.bt_invincible.SetActive(false);
        print("无敌时间回调成功");
    }
    
    public void ShowBannerAd()
    {
        if (adNum == 1 || adNum == 2)
        {
            try
            {
                using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        obj.Call("ShowBanner");
                    }
                }
            }
            catch (System.Exception ex)
            {
                print("Unity调用安卓异常：" + ex.Message);
            }
            print("显示Banner广告");
        }
    }

    public void ShowInterseAd(int adType)
    {
        if (adNum == 1 || adNum == 2)
        {
            try
            {
                using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        obj.Call("ShowInterseAd", adType);
                    }
                }
            }
            catch (System.Exception ex)
            {
                print("Unity调用安卓异常：" + ex.Message);
            }
            print("显示Interse广告");
        }
    }

    public void BgMusicPlay()//打开或关闭背景音乐
    {
        BgMusic.Play();
    }

    public void BgMusicPause()
    {
        BgMusic.Pause();
    }

  
    public void DieMusicPlay()//游戏结束的音效
    {
        if (isOpenYx)
        {
            // The prefab is loaded on each death and its instance is removed after 2 seconds;
            // nothing plays while sound effects are off.
            GameObject dieMusic = Resources.Load("DieMusic") as GameObject;
            GameObject go = Instantiate(dieMusic);
            Destroy(go, 2f);
        }
    }
}
