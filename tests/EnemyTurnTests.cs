/*
 * Checks the enemy turn that follows each hero move: attacks on the hero, stepping closer, the
 * stun countdown, two enemies wanting one cell, and the hero's death. Each test starts from an
 * empty Main level with the hero at (3,0). It places soldiers with Spawn and ends the hero's turn
 * with one click on a freed cell.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTurnTests : Play
{
    /// <summary>A Main level with no enemies and the hero at (3,0).</summary>
    void Arrange()
    {
        StartMain();
        ClearEnemies();
        Free(3, 0);
        Put(Hero, 3, 0);
        Grid.CellGridState = new CellGridStateUnitSelected(Grid, Hero, false);
    }

    /// <summary>
    /// Counts the hearts in the lives display whose sprite is named HeartFull, so each lost hit
    /// point shows as one fewer.
    /// </summary>
    static int FullHearts() => Grid.Lives.transform.Cast<Transform>().Count(h => h.GetComponent<Image>().sprite.name == "HeartFull");

    [Fact]
    public void AnEnemyInReachHitsTheHeroAndOneOutOfReachStepsCloser()
    {
        Arrange();
        Spawn("BlueSoldier", 5, 1);
        Enemy far = Spawn("OrangeSoldier", 3, 8);
        Free(4, 0);

        // The step to (4,0) puts the hero within reach of the blue soldier at (5,1), which costs
        // one of 3 hit points. The soldier at (3,8) is too far to strike, so it only steps, ending
        // 8 away.
        Run("click 4 0");

        Assert.Equal(2, Hero.HitPoints);
        Assert.Equal(2, FullHearts());
        Assert.Equal(8, far.Cell.GetDistance(Hero.Cell));
        Assert.Equal(0, Grid.CurrentPlayerNumber);
        Assert.IsType<CellGridStateUnitSelected>(Grid.CellGridState);
    }

    [Fact]
    public void AStunnedEnemyWaitsOutItsStunBeforeItActs()
    {
        Arrange();
        Enemy enemy = Spawn("OrangeSoldier", 3, 2);
        enemy.HitPoints = 1;
        enemy.Stunned = true;
        Free(2, 0); Free(2, 1); Free(1, 1);

        // The stun lasts through enemy turns. After the first, the duration is 0 but the soldier
        // is still stunned. After the second, it is free but still on (3,2). Only after the third
        // does it move.
        Run("click 2 0");
        Assert.True(enemy.Stunned);
        Assert.Equal(0, enemy.StunDuration);
        Run("click 2 1");
        Assert.False(enemy.Stunned);
        Assert.Equal(CellAt(3, 2), enemy.Cell);
        Run("click 1 1");
        Assert.NotEqual(CellAt(3, 2), enemy.Cell);
    }

    [Fact]
    public void TwoEnemiesDoNotMoveOntoTheSameCell()
    {
        Arrange();
        Enemy left = Spawn("OrangeSoldier", 2, 3), right = Spawn("OrangeSoldier", 4, 3);
        // Every other neighbour of both soldiers is blocked, so (3,3) is the single open cell for
        // either of them.
        foreach (var (x, y) in new[] { (1, 3), (2, 2), (2, 4), (5, 3), (4, 2), (4, 4) }) CellAt(x, y).IsTaken = true;
        Free(3, 3);
        Free(2, 0);

        Run("click 2 0");

        Assert.Single(new[] { left, right }, e => e.Cell == CellAt(3, 3));
        Assert.NotEqual(left.Cell, right.Cell);
    }

    [Fact]
    public void TheHeroDiesAtZeroAndTheGameIsOver()
    {
        Arrange();
        Spawn("BlueSoldier", 5, 1);
        Free(4, 0);
        Hero.HitPoints = 1;

        Run("click 4 0");

        Assert.Equal(0, Hero.HitPoints);
        Assert.Contains("你死了", Run("show"));
        // The death marks Rolling and sets the load flag to "False", which CampaignStartTests
        // relies on to restart at level 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Rolling"));
        Assert.Equal("False", DataManager.GetString(DataManager.SaveData.load));
    }
}
