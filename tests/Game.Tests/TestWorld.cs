using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// A fresh world per test: the engine reset, a new save folder, the game's log collected in Log.
public abstract class TestWorld : IDisposable
{
    public readonly List<string> Log = new List<string>();
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected TestWorld()
    {
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
        Restart();
        EngineHost.LogHandler = Log.Add;
    }

    // As quitting and starting the game again: every object gone, and the game's static memory of
    // the save data (PersistentData) and of its scene manager forgotten; the files stay.
    public static void Restart()
    {
        EngineHost.Reset();
        typeof(PersistentData).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        SingletonGameplaySceneManager.Instance = null;
    }

    public virtual void Dispose()
    {
        EngineHost.LogHandler = Console.WriteLine;
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }
}
