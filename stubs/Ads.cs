// Stand-in for the ad network and the analytics service: a rewarded ad is ready unless a test says
// it is not, showing it reports it watched; hiding the banner and logging an event print.
using System;
using UnityEngine;

public static class AdNetwork
{
    /// <summary>For tests: whether a rewarded ad is ready.</summary>
    public static bool rewardedReady = true;

    public static bool IsRewardedReady() => rewardedReady;

    public static void ShowRewarded(Action onWatched)
    {
        Debug.Log("ads: rewarded shown");
        onWatched();
    }

    public static void HideBanner() => Debug.Log("ads: banner hidden");
}

public static class AdjustManager
{
    public static void LogEvent(string eventName) => Debug.Log("analytics: " + eventName);
}
