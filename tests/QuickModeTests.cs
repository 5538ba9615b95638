/*
 * Checks that the SurvivorMode button is absent until PurchasedGame is set. Once it is, the button
 * opens Quick mode, which starts at its own saved level 1 with a 3-hit-point hero.
 */
using UnityEngine;
using Xunit;

public class QuickModeTests : Play
{
    [Fact]
    public void TheQuickModeIsOfferedOnlyOnceTheGameIsBought()
    {
        Start();
        Assert.DoesNotContain("SurvivorMode", Run("show"));
        Assert.StartsWith("no active button", Run("press SurvivorMode"));
        // The engine is reset before the second start so the new Driver begins from scratch.
        Host.Reset();

        PlayerPrefs.SetInt("PurchasedGame", 1);
        Start();
        Run("press SurvivorMode");

        Assert.Equal("Quick0", Scene);
        Assert.Equal(CellGrid.GameModes.Quick, Grid.GameMode);
        Assert.Equal(1, PlayerPrefs.GetInt("QuickDataManager+SaveDatalevel"));
        Assert.Contains(Grid.Units, u => u is Enemy);
        Assert.Equal(3, Hero.TotalHitPoints);
    }
}
