using System;
using System.Collections;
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
    // the save data (PersistentData), its music clips, its scene manager and the load test forgotten; the files stay.
    public static void Restart()
    {
        EngineHost.Reset();
        typeof(PersistentData).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        ((IDictionary)typeof(MusicLooper).GetField("AddressablesMusicClips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        SingletonGameplaySceneManager.Instance = null;
        SceneRequiredComponents.DontTryToLoadGameManagers = false;
        LoadCancelManager.isCancelLoadingScenes = false;
        DebugMenu.isVoid = DebugMenu.isNormal = false;
        LoadTestManager.loadStatus = 0;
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
