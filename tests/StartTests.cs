/*
 * Checks that a fresh start opens the start menu showing the day and progress texts, with
 * CurrentDay stored as 1.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void TheProgramOpensTheStartMenuWithTheDayAndProgress()
    {
        Start();

        Assert.StartsWith("== _StartMenu ==", Run("show"));
        Assert.Equal("第 1 天", TextOf("DayText"));
        Assert.Contains("94.64", TextOf("ProgressText"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentDay"));
    }
}
