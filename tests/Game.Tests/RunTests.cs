/*
 * Plays runs in the launched game and checks the camera climb, steering, obstacles, failing,
 * continue, restart, finishing and invincibility through object positions, logs and the host's
 * screen text. Rig, Ball and UI look up the live objects on every use, since a scene reload gives
 * a new GameManager. ObstacleAt returns the first obstacle in grid cell i, j whose parent
 * transform itself has a parent.
 */
using System.Linq;
using EZCameraShake;
using UnityEngine;
using Xunit;

public class RunTests
{
    static Transform Rig => GameObject.Find("CameraRig").transform;
    static Transform Ball => PlayerController._instance.transform;
    static UIManager UI => GameManager.instance.uiManager;

    static Obstacle ObstacleAt(int i, int j) =>
        Engine.all.Select(g => g.GetComponent<Obstacle>()).First(o => o != null && o.i == i && o.j == j && o.transform.parent.parent != null);

    [Fact]
    public void StartingARunHidesTheMenuAndClimbsWhileTheBarFills()
    {
        Launch.ToGame();

        string screen = Launch.Do("click btn_play");
        Assert.DoesNotContain("[pnl_menu]", screen);
        Assert.Contains("gamesLabel \"本局金币：0\"", screen);

        Launch.Do("wait 10");
        // 12.75 in 10 s is the 1.275 per second of levels below 4, and the bar is then between 0.2
        // and 0.3 full.
        Assert.InRange(Rig.position.y, 12.7f, 12.8f);
        Assert.InRange(UI.imgs.img_bar.fillAmount, 0.2f, 0.3f);
    }

    [Theory]
    [InlineData(1, -1, 1.275f)] // levels below 4
    [InlineData(5, 0, 1.5f)]    // the cycle's own speed
    [InlineData(5, 7, 1.8f)]    // past the last cycle, the last speed
    public void CameraSpeedComesFromLevelAndCycle(int level, int cycle, float speed)
    {
        Launch.ToGame();
        PlayerPrefs.SetInt("lvl", level);
        PlayerPrefs.SetInt("levelCycle", cycle);

        Launch.Do("click btn_play", "wait 2");

        // After 2 s the rig sits at speed × 2 within 0.05: 2.55, 3.0 or 3.6 for the three rows.
        Assert.InRange(Rig.position.y, speed * 2 - 0.05f, speed * 2 + 0.05f);
    }

    [Fact]
    public void DragSteersTheBallInsideTheView()
    {
        Launch.ToGame();
        Launch.Do("click btn_play");

        Launch.Do("drag 120 -60");
        Assert.Equal(1f, Ball.localPosition.x, 3);
        Assert.Equal(-4.03f, Ball.localPosition.y, 3);

        // A drag far past the edge stops the ball at x = -4.5, keeping it in view.
        Launch.Do("drag -2000 0");
        Assert.Equal(-4.5f, Ball.localPosition.x, 3);
    }

    [Fact]
    public void ObstaclesStartInViewAreDestroyedBehindAndCountCoinsPastTheEdge()
    {
        Launch.ToLevel(2);
        Launch.Do("click btn_play");
        Obstacle pushed = ObstacleAt(7, 12);
        Vector3 start = pushed.transform.position;

        // After 12 s the obstacle at cell (7, 12) has an ObsDestroyer child and has moved more
        // than 0.3 along +x; 14 s later it is destroyed.
        Launch.Do("wait 12");
        Assert.Equal("ObsDestroyer", pushed.transform.GetChild(0).tag);
        Assert.True(pushed.transform.position.x > start.x + 0.3f);

        Launch.Do("wait 14");
        Assert.True(pushed == null);

        Obstacle ahead = ObstacleAt(5, 1);
        // Moving an obstacle 2 along +z, past the edge, counts one coin.
        ahead.rigid.position += Vector3.forward * 2;
        Assert.Contains("gamesLabel \"本局金币：1\"", Launch.Do("wait 0.1"));
    }

    [Fact]
    public void MovingObstaclesCountCoinsPastTheEdgeToo()
    {
        Launch.ToLevel(2);
        Launch.Do("click btn_play");
        Obstacle drifting = ObstacleAt(7, 12), swinging = ObstacleAt(3, 16);
        // The swinging obstacle is first moved to where cell (2, 14)'s obstacle is; then both
        // moving obstacles are pushed 2 along +z and each counts a coin.
        swinging.rigid.position = ObstacleAt(2, 14).rigid.position;
        Launch.Do("wait 0.1");

        drifting.rigid.position += Vector3.forward * 2;
        swinging.rigid.position += Vector3.forward * 2;
        Assert.Contains("gamesLabel \"本局金币：2\"", Launch.Do("wait 0.1"));
    }

    [Theory]
    [InlineData(true, "pnl_continue")]
    [InlineData(false, "pnl_restart")]
    public void HittingTheOtherColourEndsTheRun(bool adReady, string panel)
    {
        Launch.ToGame();
        AdNetwork.rewardedReady = adReady;

        Launch.FailRun();
        // Level 1 is reported as 700; a failure shakes the camera once, swaps the ball for a
        // fractured copy, plays the die music and halves timeScale.
        Assert.True(Launch.Logged("level=700&status=fail"));
        Assert.Single(CameraShaker.Instance.cameraShakeInstances);
        Assert.False(Ball.gameObject.activeSelf);
        Assert.NotNull(Launch.Find("FracturedBall(Clone)"));
        Assert.NotNull(Launch.Find("DieMusic(Clone)"));
        Assert.Equal(0.5f, Time.timeScale);

        string screen = Launch.Do("wait 1.1");
        Assert.Contains("[" + panel + "]", screen);
        Launch.Do("wait 3"); // 2 s at half speed
        Assert.Null(Launch.Find("DieMusic(Clone)"));
    }

    [Fact]
    public void ContinueRebuildsFromTheFailedLineAndKeepsTheBar()
    {
        Launch.ToGame();
        Launch.FailRun();
        float filled = UI.fillRate;

        // Continue shows the rewarded ad, rebuilds three CONTINUE_ objects, keeps the bar's fill,
        // brings the ball back, resets the rig to 0 and timeScale to 1.
        string screen = Launch.Do("wait 1.1", "click btn_continue");

        Assert.True(Launch.Logged("ads: rewarded shown"));
        Assert.Contains("[pnl_menu]", screen);
        Assert.True(GameManager.isContinueUsed);
        Assert.Equal(3, Engine.all.Count(g => g.name.StartsWith("CONTINUE_")));
        Assert.True(filled > 0.2f);
        Assert.Equal(filled, UI.imgs.img_bar.fillAmount);
        Assert.True(Ball.gameObject.activeSelf);
        Assert.Equal(0, Rig.position.y);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartBuildsTheWholeLevelAgainAndRestartLevelReloadsTheScene()
    {
        Launch.ToGame();
        AdNetwork.rewardedReady = false;
        Launch.FailRun();

        string screen = Launch.Do("wait 1.1", "click btn_restart");
        Assert.Contains("[pnl_menu]", screen);
        Assert.False(GameManager.isContinueUsed);
        Assert.Equal(0, UI.imgs.img_bar.fillAmount);
        Assert.DoesNotContain(Engine.all, g => g.name.StartsWith("CONTINUE_"));

        GameManager before = GameManager.instance;
        // Restart level mid-run reloads the scene, so GameManager.instance is a new object and the
        // rig is back at 0.
        Launch.Do("click btn_play", "wait 1", "click btn_restartLevel");
        Assert.NotSame(before, GameManager.instance);
        Assert.Equal(0, Rig.position.y);
    }

    [Fact]
    public void ReachingTheFinishReportsAndBuildsTheNextLevel()
    {
        Launch.ToGame();
        Launch.Do("click btn_play");

        // With no steering the run ends within 40 s at the finish, which plays the end particle
        // and reports lvl1 and success.
        Launch.UntilStopped(40);
        Assert.True(GameManager.instance.endLevelParticle.isPlaying);
        Assert.True(Launch.Logged("analytics: lvl1"));
        Assert.True(Launch.Logged("level=700&status=success"));

        // 1.6 s later the next level, number 701, is built and reported as reached.
        string screen = Launch.Do("wait 1.6");
        Assert.Equal("701", GameManager.instance.levelGenerator.levelNumber);
        Assert.Contains("[pnl_menu]", screen);
        Assert.True(Launch.Logged("level=701&status=reached"));
    }

    [Fact]
    public void FinishingTheLastLevelOfACycleOpensTheEndGamePanel()
    {
        Launch.Fresh();
        PlayerPrefs.SetInt("lvl", 100);
        PlayerPrefs.SetInt("levelCycle", 0);
        Launch.Do("wait 3.6", "click btn_play");
        Launch.UntilStopped(40);

        // Level 100 of cycle 0 ends a cycle: the end-game panel opens and levelCycle becomes 1;
        // its button leads to level 101, and no reached status is ever logged.
        Assert.Contains("[pnl_endGame] btn_endGame", Launch.Do("wait 1.6"));
        Assert.Equal(1, PlayerPrefs.GetInt("levelCycle", -1));

        Assert.Contains("[pnl_menu]", Launch.Do("click btn_endGame"));
        Assert.Equal(101, PlayerPrefs.GetInt("lvl", 0));
        Assert.False(Launch.Logged("status=reached"));
    }

    [Fact]
    public void InvincibilityIgnoresHitsForElevenSeconds()
    {
        Launch.ToGame();
        Launch.Do("send SdkManager InvinCibleAwardCall x");
        Assert.False(MainPanel._instance.bt_invincible.activeSelf);

        string screen = Launch.Do("click btn_play", "drag 300 0");
        Assert.Contains("txt_invincible", screen);
        Assert.True(PlayerController._instance.invinCibleEffect.activeSelf);

        // The drag that fails a run in FailRun is ignored while invincible: the run is still going
        // at 10.5 s, and by 11 s invincibility and its effect are off.
        Launch.Do("wait 10.5");
        Assert.True(GameManager.isRunning);
        Assert.False(Launch.Logged("status=fail"));
        Launch.Do("wait 0.5");
        Assert.False(SdkManager.isInvinCible);
        Assert.False(PlayerController._instance.invinCibleEffect.activeSelf);
        Assert.DoesNotContain("txt_invincible", Launch.Do("wait 0.1"));
    }

    [Fact]
    public void BoomerangPatternOneCirclesAroundWhereItStarted()
    {
        Launch.ToLevel(3);
        Launch.Do("click btn_play");
        Obstacle boomerang = ObstacleAt(2, 17);
        Vector3 start = boomerang.transform.position;

        // Every second for 8 s the boomerang stays within 2.5 of its start, yet it ends more than
        // 0.1 away with an ObsDestroyer child.
        for (int second = 0; second < 8; second++)
        {
            Launch.Do("wait 1");
            Assert.True((boomerang.transform.position - start).magnitude < 2.5f);
        }
        Assert.Equal("ObsDestroyer", boomerang.transform.GetChild(0).tag);
        Assert.True((boomerang.transform.position - start).magnitude > 0.1f);
    }
}
