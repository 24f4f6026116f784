// Starts the game as the host does, each test with its own save folder, and drives it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// <summary>A first start: a new save folder, the host's scenes, one second of frames.</summary>
    public static void StartNew(int seed = 1)
    {
        string folder = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Restart(seed);
    }

    /// <summary>Starts the host again on the same save.</summary>
    public static void Restart(int seed = 1)
    {
        Host.Boot();
        UnityEngine.Random.InitState(seed);
        Host.Wait(1);
    }

    /// <summary>Runs host commands; returns the output of the last.</summary>
    public static string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output = Host.Run(c);
        return output;
    }

    public static string Screen()
    {
        return Host.Screen();
    }

    public static T The<T>() where T : Component
    {
        return (T)Host.Find(typeof(T).Name).Single();
    }
}
