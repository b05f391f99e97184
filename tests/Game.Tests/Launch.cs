using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a fresh install would, through the host, and reads what it did.</summary>
static class Launch
{
    public static void Fresh(string buildFile = null)
    {
        Engine.echo = false;
        Engine.Reset();
        Engine.step = 1 / 60f;
        GameManager.isRunning = GameManager.isContinueUsed = false;
        SdkManager.isInvinCible = false;
        SdkManager.adNum = 0;
        BuildManager.isBuildModeActive = false;
        AdNetwork.rewardedReady = true;
        string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
        Host.Start(prefs, buildFile);
    }

    /// <summary>A fresh install that has passed the splash and shows the game scene.</summary>
    public static void ToGame()
    {
        Fresh();
        Do("wait 3.6");
    }

    public static string Do(params string[] commands) => commands.Select(Host.Execute).Last();

    public static bool Logged(string text) => Engine.log.Any(line => line.Contains(text));

    public static GameObject Find(string name) => Engine.all.FirstOrDefault(g => g.name == name);
}
