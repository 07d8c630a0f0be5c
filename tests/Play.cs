using System;
using System.IO;
using System.Linq;
using GameStart;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test plays through the start: the menu scene on a temporary PlayerPrefs file, typed
/// commands, and the printed lines kept in Output. Afterwards the scene is unloaded and the
/// statics the game keeps across scenes are put back.
/// </summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly string prefs = Path.GetTempFileName();

    protected Play()
    {
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Commands.Boot(prefs);
    }

    protected string Output { get { return output.ToString(); } }

    protected void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Commands.Run(line);
        }
    }

    protected string Screen()
    {
        int from = Output.Length;
        Run("screen");
        return Output.Substring(from);
    }

    /// <summary>
    /// Quits, which writes PlayerPrefs, and starts again.
    /// </summary>
    protected void Restart()
    {
        Run("quit");
        Commands.Boot(prefs);
    }

    protected Robot StartRound()
    {
        Run("tap StartGame", "wait 0.5");
        StopBots();
        return Player;
    }

    /// <summary>
    /// Stops every bot where it stands and moves the player to a corner, so that nothing happens
    /// in the round but what the test does.
    /// </summary>
    protected void StopBots()
    {
        foreach (var ai in UnityEngine.Object.FindObjectsOfType<AI>())
        {
            ai.DisableAI();
        }
        Place(Player, -40, -45);
        Run("wait 0.1");
    }

    protected static Robot Player { get { return GameController.playerRobot; } }

    protected static Robot Bot(Team team, int n = 0)
    {
        return GameController.members.Values.Select(m => (Robot)m.Member)
            .Where(r => r != Player && r.ObjectTeam == team && r.gameObject.activeSelf).ElementAt(n);
    }

    protected static void Place(Component obj, float x, float z)
    {
        obj.transform.position = new Vector3(x, 0, z);
    }

    protected static Flag FlagOf(Team team)
    {
        return UnityEngine.Object.FindObjectsOfType<Flag>().First(f => f.ObjectTeam == team);
    }

    public void Dispose()
    {
        Engine.Unload();
        Console.SetOut(console);
        File.Delete(prefs);
        Menu.StartPanel = Panels.Menu;
        GameController.friendlyFire = false;
        GameController.round = 0;
        GameController.playerToRespawn = null;
        PlayerData.imporvementsCount = 0;
    }
}
