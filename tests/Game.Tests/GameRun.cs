using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game run from its start as the example runs it: its scenes registered, and the example's typed
// commands (press, hold, key, wait, until, screen) feeding the input and stepping the frames. What the
// example prints (scene loads, screens) goes into Log with the game's own log.
public abstract class GameRun : TestWorld
{
    sealed class LogWriter : TextWriter
    {
        public static Action<string> Target;
        public override Encoding Encoding => Encoding.UTF8;
        public override void WriteLine(string value) => Target?.Invoke(value);
    }

    static GameRun()
    {
        Commands.Attach(new LogWriter());
    }

    protected GameRun()
    {
        LogWriter.Target = Log.Add;
        Scenes.RegisterAll();
        EngineHost.SetLastActiveController(Rewired.ControllerType.Joystick);
    }

    // Starts the game from its first scene and runs it to the main menu, or, given a scene, as pressing
    // Play in it; false when it does not settle.
    protected bool Start(string scene = null)
    {
        EngineHost.LoadFirstScene(scene ?? Scenes.Logos);
        return Commands.Settle(scene ?? Scenes.MainMenu);
    }

    // Runs the example's typed commands, one a line.
    protected void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Log.Add("> " + line);
            Assert.True(Commands.Execute(line), line);
        }
    }

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    public override void Dispose()
    {
        LogWriter.Target = null;
        base.Dispose();
    }
}
