/*
 * Checks the options menu against both the running game and the saved settings. It covers the
 * arrow setting that lets keys move the hero, the audio and power-saving toggles, and DeleteAll.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : Play
{
    [Fact]
    public void TheArrowSettingLetsKeysMoveTheHeroAndOutlivesTheProgram()
    {
        StartMain(5);
        // Before the arrow setting is on, W leaves the hero on (1,0). Once it is on, W moves the
        // hero to (1,1).
        Run("key W");
        Assert.Equal(CellAt(1, 0), Hero.Cell);

        Run("press PauseButton", "press OptionsButton", "press ArrowSetting/Button", "press Cross", "key W");
        Assert.Equal(CellAt(1, 1), Hero.Cell);
        Assert.Equal("True", DataManager.GetString(DataManager.Settings.arrow));

        // After a quit and an engine reset, a new start reads the same settings back, so the
        // options screen shows the arrow setting as on.
        Run("quit");
        Host.Reset();
        Start(5);
        Assert.Contains("ArrowSetting: on", Run("press OptionsButton", "show"));
    }

    [Fact]
    public void AudioAndPowerSavingToggleTheLoopsAndTheFrameRate()
    {
        Start();
        AudioSource ambient = AudioManager.Instance.background;
        Assert.True(ambient.isPlaying);

        Run("press OptionsButton", "press AudioSetting/Button", "press FrameSetting/Button");
        Assert.False(ambient.isPlaying);
        Assert.Equal("False", DataManager.GetString(DataManager.Settings.audio));
        // One press of the frame setting lowers the target frame rate to 30, and the second
        // restores 60. The audio button likewise stops and restarts the background loop.
        Assert.Equal(30, Application.targetFrameRate);

        Run("press AudioSetting/Button", "press FrameSetting/Button");
        Assert.True(ambient.isPlaying);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void DeleteAllWipesTheSaveAndReopensTheFirstStart()
    {
        StartMain();
        Run("press PauseButton", "press MainMenuButton");

        Run("press OptionsButton", "press DeleteAll/Button", "press Yes");

        Assert.Equal("_StartMenu", Scene);
        // The level key is gone after DeleteAll, and the tutorial prompt returns on the next Play,
        // so the first-start state is back.
        Assert.False(PlayerPrefs.HasKey("MainDataManager+SaveDatalevel"));
        Run("press Play");
        Assert.Contains("是否进入新手教程", Run("show"));
    }
}
