/*
 * Checks the explosive barrel against a ranged shot. The barrel is moved onto (3,3) in the hero's
 * column, between the hero and a wounded soldier. The test then checks what shooting it does to
 * nearby enemies, to its cell and to the hero's charges and turn.
 */
using UnityEngine;
using Xunit;

public class BarrelTests : Play
{
    [Fact]
    public void TheBarrelEndsTheRayAndWhenShotKillsAWoundedEnemyBreaksAShieldAndFreesItsCell()
    {
        StartMain();
        ClearEnemies();
        for (int y = 0; y < 3; y++) Free(3, y);
        Put(Hero, 3, 1);
        ExplosiveBarrel barrel = Grid.Explosives;
        // The old cell's taken and explosive flags are cleared before the move, or that cell would
        // stay blocked and explosive.
        barrel.Cell.IsTaken = barrel.Cell.IsExplosive = false;
        barrel.Cell = Free(3, 3);
        barrel.Cell.IsTaken = barrel.Cell.IsExplosive = true;
        barrel.transform.position = barrel.Cell.transform.position;
        Enemy wounded = Spawn("OrangeSoldier", 3, 4), shielded = Spawn("BlueSoldier", 2, 2);
        wounded.HitPoints = 1;
        Grid.CellGridState = new CellGridStateUnitSelected(Grid, Hero, false);

        // Aiming at (3,4) past the barrel fires nothing: the hero stays in RangeAttack with all 3
        // charges, because the barrel ends the ray.
        Run("press RangeButton", "click 3 4");
        Assert.Equal(MyHero.States.RangeAttack, Hero.State);
        Assert.Equal(3, Hero.range.Amount);

        Run("click 3 3");

        Assert.DoesNotContain(wounded, Grid.Units);
        Assert.Equal(1, shielded.HitPoints);
        Assert.True(shielded.Stunned);
        Assert.False(CellAt(3, 3).IsTaken);
        Assert.False(CellAt(3, 3).IsExplosive);
        Assert.Equal(barrel.transform.parent, GameObject.Find("ExplodedBarrels").transform);
        // The one shot spends one range charge, from 3 to 2, and the hero's 3 hit points are
        // untouched by the blast.
        Assert.Equal(2, Hero.range.Amount);
        Assert.Equal(3, Hero.HitPoints);
        Assert.Equal(0, Grid.CurrentPlayerNumber);
    }
}
