/*
 * Checks the game-over screen, retry, return to the menu, pause and the score view. Die repeats
 * the fatal step from EnemyTurnTests on whatever level is current. Because the kill count is fixed
 * before that step, the bounty shown and stored is the same each time.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : Play
{
    /// <summary>On the current level the hero, at 1 hit point, steps into a blue soldier's reach.</summary>
    void Die()
    {
        ClearEnemies();
        Free(3, 0);
        Put(Hero, 3, 0);
        Spawn("BlueSoldier", 5, 1);
        Free(4, 0);
        Hero.HitPoints = 1;
        Grid.CellGridState = new CellGridStateUnitSelected(Grid, Hero, false);
        // With 10 kills seeded, the death yields the 1100 bounty and the "1100,1" leaderboard
        // entry checked below.
        DataManager.SetValue(DataManager.SaveData.killCount, 10);
        Run("click 4 0");
    }

    [Fact]
    public void DeathListsTheRunsBountyOnTheLeaderboard()
    {
        StartMain();
        Die();

        string screen = Run("show");
        Assert.Contains("GameOverText: 你死了", screen);
        Assert.Contains("赏金: 1100", screen);
        Assert.Equal("1100,1", DataManager.GetString(DataManager.SaveData.leaderBoard));
        Assert.Equal(0, PlayerPrefs.GetInt("LandCounter"));
    }

    [Fact]
    public void RetryStartsAFreshRunAndMainMenuGoesBackToTheStart()
    {
        StartMain();
        Die();
        Run("press RetryButton");

        Assert.Equal("Main0", Scene);
        Assert.Equal(3, Hero.HitPoints);
        Assert.Equal(0, DataManager.GetInt(DataManager.SaveData.killCount));
        Assert.Equal(0, PlayerPrefs.GetInt("Rolling"));

        // Die runs again on the retried level, which works because the helper never starts the
        // program itself.
        Die();
        Run("press MainMenu");
        Assert.Equal("_StartMenu", Scene);
    }

    [Fact]
    public void PauseCoversTheLevelAndResumeGivesTheHeroItsTurnBack()
    {
        StartMain(5);

        Run("press PauseButton");
        // While paused, JumpButton is missing from the shown buttons and pressing it leaves the
        // hero in Move state. The click on (1,1) then leaves the hero on its start cell (1,0), and
        // the same click after Resume moves it.
        string paused = Run("press JumpButton", "show");
        Assert.Contains("PausedText: 暂停", paused);
        Assert.DoesNotContain("JumpButton,", paused);
        Assert.Equal(MyHero.States.Move, Hero.State);
        Run("click 1 1");
        Assert.Equal(CellAt(1, 0), Hero.Cell);

        Run("press ScoreButton");
        Assert.Contains("总计赏金: 1000", Run("show"));
        Run("press ScoreMenu/Cross", "press PauseButton", "press ResumeButton", "click 1 1");
        Assert.Equal(CellAt(1, 1), Hero.Cell);
    }
}
