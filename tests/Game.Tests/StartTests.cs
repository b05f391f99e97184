/*
 * Checks a fresh launch: the splash, the first level and its reports, the admin tap sequence, and
 * build mode, which plays a level read from a CSV file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LaunchShowsTheSplashThenBuildsLevelOneAndReportsTheFirstLaunch()
    {
        Launch.Fresh();
        // At 3.4 s the splash still shows and no CameraRig exists; 0.2 s later level 1 is built.
        Launch.Do("wait 3.4");
        Assert.Null(GameObject.Find("CameraRig"));

        string screen = Launch.Do("wait 0.2");

        // The first launch saves rate 0, builds level 1 under number 700 with 2 shown as next, and
        // reports it reached.
        Assert.Equal(0, PlayerPrefs.GetInt("rate", -1));
        Assert.Equal("700", GameManager.instance.levelGenerator.levelNumber);
        Assert.Contains("== level 1 | not running", screen);
        Assert.Contains("[pnl_menu] btn_play", screen);
        Assert.Contains("txt_level \"1\", txt_nextLevel \"2\"", screen);
        Assert.True(Launch.Logged("level=700&status=reached"));
    }

    [Fact]
    public void AdminTapsToggleTheRightsAndTheIndicator()
    {
        Launch.Fresh();
        GameObject indicator = Launch.Find("adminIndicator");

        // Three threeTaps and a oneTap leave the indicator off; four and a oneTap set admRights to
        // 55 with a white indicator, and the same taps again give 12 and red.
        Launch.Do("click btn_threeTap", "click btn_threeTap", "click btn_threeTap", "click btn_oneTap");
        Assert.False(indicator.activeSelf);

        string[] taps = { "click btn_threeTap", "click btn_threeTap", "click btn_threeTap", "click btn_threeTap", "click btn_oneTap" };
        Launch.Do(taps);
        Assert.Equal(55, PlayerPrefs.GetInt("admRights", 0));
        Assert.True(indicator.activeSelf);
        Assert.Equal(Color.white, indicator.GetComponent<SpriteRenderer>().color);

        Launch.Do(taps);
        Assert.Equal(12, PlayerPrefs.GetInt("admRights", 0));
        Assert.Equal(Color.red, indicator.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void BuildModePlaysTheGivenCsvInThemeZeroAndReportsNothing()
    {
        string csv = Path.GetTempFileName();
        // Rows are split by newline and cells by ';', so three rows give data_column_length 3, and
        // data[2, 7] is the eighth cell of the third row.
        File.WriteAllText(csv, "Ka;;;;;;;;;\n;;;Kb|1x1x1|0;;Ka|1x1x1|0;;;;\n;;;;;;;Kb|1x1x1|0;;");
        Launch.Fresh(csv);

        Launch.Do("wait 3.6");
        Launch.FailRun();

        LevelGenerator generator = GameManager.instance.levelGenerator;
        Assert.Equal(3, generator.data_column_length);
        Assert.Equal("Kb|1x1x1|0", generator.data[2, 7]);
        Assert.Equal("#E6D20C".ToColor(), generator.materials[1].color);
        Assert.True(Launch.Logged("游戏结束"));
        Assert.False(Launch.Logged("GET "));
    }
}
