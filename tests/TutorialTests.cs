/*
 * Plays the whole tutorial from the start menu through four tutorial scenes using fixed clicks and
 * presses. Along the way it checks the step counter that TutorialManager keeps. The last exit
 * leads into Main0 and leaves the manager destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : Play
{
    [Fact]
    public void TheTutorialIsPlayedStepByStepIntoTheCampaign()
    {
        Start();
        Run("press Play", "press StartTutorialMain/Yes");
        Assert.Equal("Tutorial", Scene);
        Assert.Contains("TutorialText: 欢迎 来到新手教程！", Run("show"));

        Run("click 2 0", "click 3 2");
        // Clicking (2,0) and then (3,2) leaves the hero on (3,0) while the tutorial moves on to
        // step 1.
        Assert.Equal(CellAt(3, 0), Hero.Cell);
        Assert.Equal(1, TutorialManager.Instance.Step);

        Run("click 3 1", "click 3 3", "click 3 1", "click 3 2", "click 3 6");
        Assert.Equal("Tutorial1", Scene);
        Run("click 3 1", "click 0 1", "press JumpButton", "click 1 1", "click 3 6");
        Assert.Equal("Tutorial2", Scene);
        Run("click 4 0", "press HealButton", "click 4 1", "press RangeButton", "click 2 3");
        Assert.Equal(12, TutorialManager.Instance.Step);
        Run("click 3 6");
        Assert.Equal("Tutorial3", Scene);
        Run("click 3 1", "press RangeButton", "click 3 3", "click 3 2", "click 3 3");
        Assert.Equal(17, TutorialManager.Instance.Step);
        // After a four-second wait, the MoveArrow image must be fully opaque.
        Run("wait 4");
        Assert.Equal(1, GameObject.Find("MoveArrow").GetComponent<Image>().color.a);
        Run("click 3 6");

        Assert.Equal("Main0", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
        // Unity's overloaded == reports a destroyed object as null, so this checks that the
        // manager was destroyed with the tutorial.
        Assert.True(TutorialManager.Instance == null);
    }
}
