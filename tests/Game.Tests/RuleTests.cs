/*
 * Checks single rules without a launch: remote-config lookups, when the rate prompt may show, and
 * Euler smoothing across the 0/360 seam.
 */
using System;
using System.Collections.Generic;
using EZCameraShake;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void RemoteConfigGivesKnownValuesAndAnUnreadableTextForMissingKeys()
    {
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object> { { "speed", "100,150" }, { "trail_type", 2 } });

        Assert.Equal("100,150", FirebaseRemoteConfig.GetValue("speed").StringValue);
        Assert.Equal(2, FirebaseRemoteConfig.GetValue("trail_type").DoubleValue);
        // A missing key gives the text "not contains key" plus the key, so reading it as a number
        // throws FormatException.
        Assert.Equal("not contains keyno_such", FirebaseRemoteConfig.GetValue("no_such").StringValue);
        Assert.Throws<FormatException>(() => FirebaseRemoteConfig.GetValue("no_such").DoubleValue);
    }

    [Theory]
    [InlineData(2, 0, 1, false)]   // not a prompt level
    [InlineData(3, 0, 0, true)]    // never shown
    [InlineData(10, 3, 1, true)]   // shown at another level
    [InlineData(10, 10, 1, false)] // already shown at this level
    [InlineData(20, 10, 2, true)]
    [InlineData(20, 10, 0, false)] // asked for feedback: never again
    public void RatePromptCoolsDownByLevelAndStatus(int level, int lastRate, int status, bool expected)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("lvl", level);
        PlayerPrefs.SetInt("lastRate", lastRate);
        PlayerPrefs.SetInt("rate", status);

        Assert.Equal(expected, RateManager.isCooledDown());
    }

    [Fact]
    public void SmoothDampEulerTurnsTheShortWayAcrossZero()
    {
        Vector3 velocity = Vector3.zero;

        Vector3 result = CameraUtilities.SmoothDampEuler(new Vector3(350, 10, 0), new Vector3(10, 350, 0), ref velocity, 0.1f);

        // From 350 to 10 the short way for x goes up through 360, and for y from 10 to 350 down
        // through 0; the ranges allow unwrapped values such as 370 and -10.
        Assert.InRange(result.x, 350.01f, 370f);
        Assert.InRange(result.y, -10f, 9.99f);
        Assert.Equal(0, result.z);
    }
}
