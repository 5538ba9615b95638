using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine and save file, and the start program's Driver on them.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string _prefs = Path.Combine(Path.GetTempPath(), "lumberman-" + Guid.NewGuid() + ".json");
    protected Driver Game;

    protected Play()
    {
        Host.Reset();
        Host.PrefsPath = _prefs;
    }

    /// <summary>Starts the program, as a player would, with a fixed seed.</summary>
    protected void Start(int seed = 1, bool touch = false)
    {
        Game = new Driver(touch, seed);
    }

    /// <summary>Starts the program and plays into Main0 past the first-start prompt.</summary>
    protected void StartMain(int seed = 1, bool touch = false)
    {
        PlayerPrefs.SetInt("TutorialDone", 1);
        Start(seed, touch);
        Run("press Play");
        Assert.StartsWith("Main", Scene);
    }

    protected string Run(params string[] commands)
    {
        string output = string.Join("\n", commands.Select(c => Game.Execute(c)).Where(o => o.Length > 0));
        Assert.Empty(Host.Errors);
        return output;
    }

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    protected static CellGrid Grid => CellGrid.Instance;
    protected static MyHero Hero => CellGrid.Instance.Hero;
    protected static Cell CellAt(int x, int y) => TutorialManager.GetCell(x, y);
    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>Moves a unit onto another cell, as its own moves leave it.</summary>
    protected static void Put(Unit unit, int x, int y)
    {
        unit.Cell.IsTaken = false;
        unit.Cell = CellAt(x, y);
        unit.Cell.IsTaken = true;
        unit.transform.position = unit.Cell.transform.position;
    }

    /// <summary>Takes every enemy off the level.</summary>
    protected static void ClearEnemies()
    {
        foreach (Enemy enemy in Grid.Units.OfType<Enemy>().ToList())
        {
            enemy.Cell.IsTaken = false;
            Grid.Units.Remove(enemy);
            UnityEngine.Object.Destroy(enemy.gameObject);
        }
    }

    /// <summary>A soldier of the level's prefabs (e.g. "BlueSoldier") on (x, y), placed as the generator places it.</summary>
    protected static Enemy Spawn(string name, int x, int y)
    {
        PCGCellGenerator generator = PCGCellGenerator.Instance;
        var enemy = (Enemy)generator.PlaceUnit(generator.Enemies.First(e => e.name == name), Free(x, y));
        enemy.UnitClicked += (sender, e) => Grid.CellGridState.OnUnitClicked(enemy);
        enemy.Initialize();
        return enemy;
    }

    /// <summary>The only enemy: a shielded orange soldier, which strikes its four neighbours.</summary>
    protected static Enemy OnlyEnemy(int x, int y)
    {
        ClearEnemies();
        return Spawn("OrangeSoldier", x, y);
    }

    /// <summary>Empties a cell of obstacles, items and the barrel, so a test can use it.</summary>
    protected static Cell Free(int x, int y)
    {
        Cell cell = CellAt(x, y);
        cell.IsTaken = cell.IsExit = cell.IsUpgrade = cell.IsExplosive = false;
        cell.Obstacle = cell.Item = "None";
        foreach (Item item in Grid.Items.FindAll(i => i.Cell == cell))
        {
            Grid.Items.Remove(item);
            UnityEngine.Object.Destroy(item.gameObject);
        }
        return cell;
    }

    public void Dispose()
    {
        Host.Reset();
        File.Delete(_prefs);
    }
}
