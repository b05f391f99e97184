/*
 * Static accessors over PlayerPrefs keys for progress, ads, admin rights, quality, level order and
 * rating state. Each getter supplies its own default when its key is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveLoadManager : MonoBehaviour {

	public static int getLevel()
    {
        return PlayerPrefs.GetInt("lvl", 1);
    }

    public static void increaseLevel()
    {
        // Reads then writes, so a fresh install goes from the default 1 to 2.
        PlayerPrefs.SetInt("lvl", getLevel()+1);
    }

    /// <summary>
    /// Always returns true, independent of the stored noAds value.
    /// </summary>
    public static bool hasNoAds()//用来控制游戏是否有广告
    {
        return true;
    }

    public static void setNoAds(int i)
    {
        PlayerPrefs.SetInt("noAds", i);
    }

    public static void setCustomLevel(int i)
    {
        PlayerPrefs.SetInt("customLevel", i);
    }

    public static int getCustomLevel()
    {
        return PlayerPrefs.GetInt("customLevel", 1);
    }

    public static void setAdminRights(int i)
    {
        PlayerPrefs.SetInt("admRights", i);
    }

    public static int getAdminRights()
    {
        // The default 12 is not the value isAdmin checks for.
        return PlayerPrefs.GetInt("admRights", 12);
    }

    public static void setHighEndDevice(int i)
    {
        PlayerPrefs.SetInt("highEnd", i);
    }

    public static int getHighEndDevice()
    {
        // Defaults to 1 until QualityController writes 0 at the start of its check.
        return PlayerPrefs.GetInt("highEnd", 1);
    }

    /// <summary>
    /// Admin rights are 55; the admin toggle in SceneTransmission switches between 55 and 12.
    /// </summary>
    public static bool isAdmin()
    {
        return getAdminRights() == 55;
    }

    public static void setLevelCycle(int i)
    {
        PlayerPrefs.SetInt("levelCycle", i);
    }

    public static int getLevelCycle()
    {
        // -1 means the key was never set; QualityController runs its benchmark only in that case.
        return PlayerPrefs.GetInt("levelCycle", -1);
    }

    public static void setLevelOrder(string order)
    {
        PlayerPrefs.SetString("order", order);
    }

    public static string getLevelOrder()
    {
        // The default is a comma-separated list, used when no order has been saved.
        return PlayerPrefs.GetString("order", "700,701,702,705,703,704,706,708,707,709,712,710,715,716,717,711,718,719,720,713,721,722,723,714,726,727,729,724,725,728,730,731,732,733,734,735,737,736,738,739,740");
    }

    public static void setRateStatus(int i)
    {
        PlayerPrefs.SetInt("rate", i);
    }

    public static int getRateStatus()
    {
        // Defaults to 1; SceneTransmission turns 1 into 0 on each start.
        return PlayerPrefs.GetInt("rate", 1);
    }

    public static void setLastRate(int lastRate)
    {
        PlayerPrefs.SetInt("lastRate", lastRate);
    }

    public static int getLastRate()
    {
        // 0 means no prompt level has been recorded.
        return PlayerPrefs.GetInt("lastRate", 0);
    }
}
