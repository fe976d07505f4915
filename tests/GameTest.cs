using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a first launch, in its own data folder, through the host's own scene, and fails
/// if the game logged an exception (the engine logs and swallows them, as Unity does). The welcome covers the
/// menu on a first launch: unless a test keeps it, the player collects it, closes the Facebook prompt and is
/// past the tutorials.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stderr = Console.Error;

    protected GameTest() : this(false) { }

    protected GameTest(bool keepWelcome)
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Console.SetError(log);
        Facebook.Unity.FB.LogOut();
        Launch();
        if (!keepWelcome)
        {
            CollectWelcome();
            // Past the investment and store tutorials, which would cover the menu once a level is done, and
            // with no diamonds: each test gives what it spends.
            Data.IsVisitedInvestment = true;
            Data.IsVisitedStoreScreen = true;
            Data.Diamonds = 0;
        }
    }

    /// <summary>Collects the first launch's welcome and closes the Facebook prompt that follows it.</summary>
    protected void CollectWelcome()
    {
        Click("DarkPanel/Tutorial/Welcome/ButtonCollect");
        Click("ButtonClose");
    }

    /// <summary>Quits as a player does and starts the game again on the same data.</summary>
    protected void Restart()
    {
        Engine.Quit();
        Launch();
    }

    void Launch()
    {
        Engine.Reset();
        GameManager.gameState = GameState.Menu;
        GameManager.currPowerUpType = PowerUpType.None;
        Player.BuildScene();
    }

    /// <summary>A tap at a path as the screen prints it, as the host's click, then one frame; the tap must answer.</summary>
    protected void Click(string path)
    {
        Assert.True(Player.Click(path), "nothing answers a tap on " + path);
        Engine.Step();
    }

    /// <summary>A tap on one object (a bill of a given kind), then one frame; it must answer.</summary>
    protected void Tap(Component target)
    {
        Assert.True(Player.Tap(target.gameObject), "nothing answers a tap on " + target.name);
        Engine.Step();
    }

    protected void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    /// <summary>Runs the seconds frame by frame and counts the bills of a kind that are sent meanwhile.</summary>
    protected int BillsSent(float seconds, Func<DollarBill, bool> kind)
    {
        HashSet<DollarBill> shown = new HashSet<DollarBill>(UnityEngine.Object.FindObjectsOfType<DollarBill>());
        int sent = 0;
        for (int frame = 0; frame < seconds * 30; frame++)
        {
            Engine.Step();
            DollarBill[] now = UnityEngine.Object.FindObjectsOfType<DollarBill>();
            sent += now.Count(b => !shown.Contains(b) && kind(b));
            shown = new HashSet<DollarBill>(now);
        }
        return sent;
    }

    protected string Screen
    {
        get { return Player.Screen(); }
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    protected GlobalData Data
    {
        get { return GlobalData.instance; }
    }

    /// <summary>From the main menu to a round of the given level, started by the tap-to-start.</summary>
    protected void StartRound(int level)
    {
        Click("ButtonPlay");
        Wait(1); // the map scrolls to the page of the next level
        Click("Content/Page" + ((level - 1) / 10 + 1) + "/Level" + level);
        Click("ButtonReady");
        Click("TapToStart");
    }

    public void Dispose()
    {
        Console.SetError(stderr);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
