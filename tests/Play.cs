using System;
using System.IO;
using GameStart;
using UnityEngine;

/// <summary>
/// A test plays through the start: the menu scene on a temporary PlayerPrefs file, typed
/// commands, and the printed lines kept in Output. Afterwards the scene is unloaded and the
/// statics a round leaves set are put back.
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

    public void Dispose()
    {
        Engine.Unload();
        Console.SetOut(console);
        File.Delete(prefs);
        Menu.StartPanel = Panels.Menu;
        GameController.friendlyFire = false;
    }
}
