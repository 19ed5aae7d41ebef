// Test helpers: every test runs the game from a fresh engine, with its own saved-state folder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestGame : IDisposable
{
    protected TestGame()
    {
        Environment.SetEnvironmentVariable("FARM_DATA_DIR", Path.Combine(Path.GetTempPath(), "farmtest-" + Guid.NewGuid().ToString("N")));
        Player.Reset();
        Logged = new System.Collections.Generic.List<string>();
        Player.Log = line => Logged.Add(line);
    }

    protected System.Collections.Generic.List<string> Logged;

    // The game as a person starts it, run until the main menu shows.
    protected void StartGame()
    {
        GameStart.Boot();
        Player.Run(3);
    }

    // Activated as a test may: by test code, as the saved state of an activated phone.
    protected static void Activate()
    {
        FarmStoreInfo.SetActive();
    }

    // Main menu -> farm overview.
    protected void EnterOverview()
    {
        StartGame();
        Do("click EnterFarm", "wait 8");
    }

    protected void Do(params string[] lines)
    {
        foreach (var line in lines) GameStart.Command(line);
    }

    protected static GameObject Active(string name)
    {
        return Player.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public virtual void Dispose()
    {
        Player.Reset();
    }
}
