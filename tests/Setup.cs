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

    /// <summary>Runs the commands, one a line, and returns the screen after the last.</summary>
    public static string Play(string commands)
    {
        foreach (string line in commands.Split('\n'))
            if (line.Trim().Length > 0) Host.Run(line);
        return Host.Screen();
    }
}
