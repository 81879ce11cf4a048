using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, with its own prefs file, and reads what it prints.</summary>
public abstract class PlayerTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

    protected PlayerTest()
    {
        Console.SetOut(output);
        UnityEngine.Random.InitState(1);
        Game.Start(prefs);
    }

    /// <summary>Runs player commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var command in commands) Game.Run(command);
        return output.ToString();
    }

    protected const string Throw = "drag 360 200 360 400";

    /// <summary>Goes from the main menu through the mode select to a gameplay scene, until its ball is ready.</summary>
    protected string Enter(string modeTarget) => Run(Throw, "hit ball Play", Throw, "hit ball " + modeTarget, "wait 2");

    /// <summary>Enters timed mode, closes the instructions that the first round opens and throws a ball.</summary>
    protected string PlayTimed()
    {
        string output = Enter("TimeBase_PlayMode");
        return output + Run("click OK", "wait 0.6", Throw);
    }

    protected static GameObject Find(string name) => Game.Find(name);
    protected static int Count(string name) => Engine.Objects.Count(g => g.name == name);

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
