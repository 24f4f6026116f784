// Starts the game as the host does, each test with an empty save folder, and drives it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// <summary>The tests' save folder, emptied at each new start and removed when the tests end.</summary>
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

    static Game()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => Clear();
    }

    static void Clear()
    {
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
    }

    /// <summary>A first start: an empty save folder, the host's scenes, one second of frames.</summary>
    public static void StartNew(int seed = 1)
    {
        Clear();
        Restart(seed);
    }

    /// <summary>Starts the host's pool scene.</summary>
    public static void StartPools()
    {
        Host.Boot("pools");
        UnityEngine.Random.InitState(3);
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
