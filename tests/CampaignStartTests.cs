/*
 * Checks the path from the start menu's Play button into the campaign. It covers a normal start on
 * the hero's turn, the one-time tutorial prompt, and the restart after a run that ended in death.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignStartTests : Play
{
    [Fact]
    public void PlayReachesAMainLevelOnTheHerosTurn()
    {
        StartMain();

        Assert.Equal("Lumberman", Hero.name);
        Assert.Contains(Grid.Units, u => u is Enemy);
        Assert.Equal(new[] { 3, 3, 3 }, new[] { Hero.jump.Amount, Hero.range.Amount, Hero.heal.Amount });
        Assert.IsType<CellGridStateUnitSelected>(Grid.CellGridState);
        Assert.Equal(0, Grid.CurrentPlayerNumber);
        // Each free neighbour of the hero must be tinted with its square's Reachable colour, which
        // shows the hero's possible moves.
        Assert.All(Hero.Cell.GetNeighbours(Grid.Cells).Where(c => !c.IsTaken),
            c => Assert.Equal(((MySquare)c).Reachable, c.GetComponent<SpriteRenderer>().color));
    }

    [Fact]
    public void TheFirstPlayAsksForTheTutorialOnlyOnce()
    {
        Start();

        Run("press Play");
        Assert.Contains("是否进入新手教程", Run("show"));
        // TutorialDone is already 1 while the prompt is showing, so answering No still keeps the
        // prompt from showing again.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
        Run("press StartTutorialMain/No");
        Assert.Equal("Main0", Scene);
    }

    [Fact]
    public void ARunThatEndedInDeathStartsAgainAtTheFirstLevel()
    {
        PlayerPrefs.SetInt("TutorialDone", 1);
        // Rolling at 1 is what EnemyTurnTests sees set when the hero dies. With it set, Play
        // ignores the saved level 7 and load flag, restarts at level 1 and clears Rolling.
        PlayerPrefs.SetInt("Rolling", 1);
        PlayerPrefs.SetInt("MainDataManager+SaveDatalevel", 7);
        PlayerPrefs.SetString("MainDataManager+SaveDataload", "True");
        Start();

        Run("press Play");

        Assert.Equal("Main0", Scene);
        Assert.Equal(1, DataManager.GetInt(DataManager.SaveData.level));
        Assert.Equal(0, PlayerPrefs.GetInt("Rolling"));
    }
}
