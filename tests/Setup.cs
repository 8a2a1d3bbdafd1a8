using System;
using System.IO;
using Xunit;

// The engine stand-in keeps one world per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh, saving into a temporary folder.</summary>
public static class Game
{
    public static void Start()
    {
        string folder = Path.Combine(Path.GetTempPath(), "caravan-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Host.Start();
    }

    /// <summary>From the main menu: a new game with that destiny, hero and companion (enter or a number key), the map loaded and the roster opened and closed.</summary>
    public static string NewGame(string destiny = "enter", string hero = "enter", string companion = "enter")
    {
        return "enter\nwait 3\nhold " + destiny + " 2\nhold " + hero + " 2\nhold " + companion + " 2\nwait 92\nroster\nwait 1\nroster\nwait 1";
    }

    /// <summary>Runs the commands, one a line, and returns the screen after the last.</summary>
    public static string Play(string commands)
    {
        foreach (string line in commands.Split('\n'))
            if (line.Trim().Length > 0) Host.Run(line);
        return Host.Screen();
    }
}
