/*
 * Exercises the hero's range, jump and heal abilities on a Main level through text commands. Each
 * test calls Arrange to place the hero and one enemy and to select the hero. It then presses
 * ability buttons and clicks cells with Run. Finally it checks hit points, charge counts, cell
 * colours, the current player and PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class AbilityTests : Play
{
    /// <summary>The hero at (3,0) and the only enemy, shielded, at (3,3), on a Main level.</summary>
    Enemy Arrange()
    {
        StartMain();
        Enemy enemy = OnlyEnemy(3, 3);
        // The loop covers y = 0, 1 and 2, the cells from the hero's spot up to just below the
        // enemy at (3,3).
        for (int y = 0; y < 3; y++) Free(3, y);
        Put(Hero, 3, 0);
        Grid.CellGridState = new CellGridStateUnitSelected(Grid, Hero, false);
        return enemy;
    }

    [Fact]
    public void RangeJumpAndHealEachSpendAChargeAndEndTheTurn()
    {
        Enemy enemy = Arrange();
        Free(5, 2);

        Run("press RangeButton", "click 3 3");
        // The enemy is left on 2 when the shot is blocked in AnObstacleCutsTheRay, so one ranged
        // hit takes it from 2 to 1, and the charges drop from 3 to 2.
        Assert.Equal(1, enemy.HitPoints);
        Assert.Equal(2, Hero.range.Amount);

        Run("press JumpButton", "click 5 2");
        Assert.Equal(CellAt(5, 2), Hero.Cell);
        Assert.Equal(2, Hero.jump.Amount);

        // UpdateAbility follows the change to HitPoints. Healing from 2 then reaches 3, which show
        // reports as hero 3/3.
        Hero.HitPoints = 2;
        Hero.UpdateAbility();
        Run("press HealButton");
        Assert.Equal(3, Hero.HitPoints);
        Assert.Equal(2, Hero.heal.Amount);
        Assert.Equal(0, Grid.CurrentPlayerNumber);
        Assert.Contains("hero 3/3", Run("show"));
    }

    [Fact]
    public void AJumpReachesTwoCellsAlongLinesAndDiagonalsButNotTheNeighbours()
    {
        Arrange();
        Free(1, 2);

        Run("press JumpButton");

        // From (3,0), cell (1,2) is two columns and two rows away, so it should be lit. Cell (3,1)
        // is a neighbour and cell (0,3) is three away, so both keep the Normal colour.
        MySquare far = (MySquare)CellAt(1, 2), near = (MySquare)CellAt(3, 1), beyond = (MySquare)CellAt(0, 3);
        Assert.Equal(far.Reachable, far.GetComponent<SpriteRenderer>().color);
        Assert.Equal(near.Normal, near.GetComponent<SpriteRenderer>().color);
        Assert.Equal(beyond.Normal, beyond.GetComponent<SpriteRenderer>().color);
        // Clicking the neighbour leaves the hero at (3,0) and spends no charge.
        Run("click 3 1");
        Assert.Equal(CellAt(3, 0), Hero.Cell);
        Assert.Equal(3, Hero.jump.Amount);
    }

    [Fact]
    public void AnObstacleCutsTheRay()
    {
        Enemy enemy = Arrange();
        // The rock at (3,2) lies between the hero at (3,0) and the enemy at (3,3). The enemy keeps
        // 2 hit points, no charge is spent and the hero stays in RangeAttack.
        CellAt(3, 2).IsTaken = true;
        CellAt(3, 2).Obstacle = "Rock";

        Run("press RangeButton", "click 3 3");

        Assert.Equal(2, enemy.HitPoints);
        Assert.Equal(3, Hero.range.Amount);
        Assert.Equal(MyHero.States.RangeAttack, Hero.State);
    }

    [Fact]
    public void HealStopsAtTheTotalAndDoesNothingAtFullHealth()
    {
        Arrange();

        // At full health the press spends nothing, so the charges stay at 3.
        Run("press HealButton");
        Assert.Equal(3, Hero.heal.Amount);

        Hero.HitPoints = 2;
        // With Upgrade 2 and 2 hit points the heal still ends at 3, and one charge goes.
        Hero.heal.Upgrade = 2;
        Hero.UpdateAbility();
        Run("press HealButton");
        Assert.Equal(3, Hero.HitPoints);
        Assert.Equal(2, Hero.heal.Amount);
    }

    [Fact]
    public void AnEmptyAbilityIsRestockedOnlyFromStoredRestocks()
    {
        Arrange();
        // With no stored restocks the press leaves 0 charges and sets PulsateRestock to "Jump".
        // With Restocks at 2, the press refills to 3 and leaves 1 restock.
        Hero.jump.Amount = 0;
        Hero.UpdateAbility();

        Run("press JumpButton");
        Assert.Equal(0, Hero.jump.Amount);
        Assert.Equal("Jump", PlayerPrefs.GetString("PulsateRestock"));

        PlayerPrefs.SetInt("Restocks", 2);
        Run("press JumpButton");
        Assert.Equal(3, Hero.jump.Amount);
        Assert.Equal(1, PlayerPrefs.GetInt("Restocks"));
    }
}
