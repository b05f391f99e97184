using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a fresh install would, through the host, and reads what it did.</summary>
static class Launch
{
    static string prefs;

    public static void Fresh(string buildFile = null)
    {
        prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
        Again(buildFile);
    }

    /// <summary>Starts the game again with the values the last launch saved.</summary>
    public static void Again(string buildFile = null)
    {
        Engine.echo = false;
        Engine.Reset();
        Engine.step = 1 / 60f;
        GameManager.isRunning = GameManager.isContinueUsed = false;
        SdkManager.isInvinCible = false;
        SdkManager.adNum = 0;
        BuildManager.isBuildModeActive = false;
        AdNetwork.rewardedReady = true;
        Host.Start(prefs, buildFile);
    }

    /// <summary>A fresh install, saved at the given level, that has passed the splash.</summary>
    public static void ToLevel(int level)
    {
        Fresh();
        PlayerPrefs.SetInt("lvl", level);
        Do("wait 3.6");
    }

    /// <summary>A fresh install that has passed the splash and shows the game scene.</summary>
    public static void ToGame()
    {
        Fresh();
        Do("wait 3.6");
    }

    public static string Do(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands)
            screen = Host.Execute(command);
        return screen;
    }

    /// <summary>Starts a run and steers the ball into the lane of an obstacle of the other colour.</summary>
    public static void FailRun()
    {
        Do("click btn_play", "drag 300 0");
        UntilStopped(30);
    }

    /// <summary>Runs frames until the run ends, at most the given seconds.</summary>
    public static void UntilStopped(float seconds)
    {
        for (int i = 0; i < seconds * 60 && GameManager.isRunning; i++)
            Engine.Frame();
    }

    public static bool Logged(string text) => Engine.log.Any(line => line.Contains(text));

    public static GameObject Find(string name) => Engine.all.FirstOrDefault(g => g.name == name);
}
