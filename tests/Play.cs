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
    protected void StartMain(int seed = 1)
    {
        PlayerPrefs.SetInt("TutorialDone", 1);
        Start(seed);
        Run("press Play");
        Assert.Equal("Main0", Scene);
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
    protected static Cell CellAt(int x, int y) => Grid.Cells.Find(c => c.OffsetCoord == new Vector2(x, y));
    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public void Dispose()
    {
        Host.Reset();
        File.Delete(_prefs);
    }
}
