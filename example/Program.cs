using System;
using UnityEngine;

// dotnet run --project example [SceneName]
// Loads the logo scene (or the named scene, as pressing Play in it) and runs frames until the main menu is
// active and settled (or the named scene has settled), printing the game's log and each scene load; then
// reads commands from standard input (see Commands).
public static class Program
{
    public static void Main(string[] args)
    {
        EngineHost.LogHandler = Console.WriteLine;
        Commands.Attach(Console.Out);
        Scenes.RegisterAll();

        // The player plays with a gamepad: the actions typed are its presses, and the menus place their
        // cursor on the selected option for it.
        EngineHost.SetLastActiveController(Rewired.ControllerType.Joystick);

        string first = args.Length > 0 ? args[0] : Scenes.Logos;
        string target = args.Length > 0 ? args[0] : Scenes.MainMenu;
        EngineHost.LoadFirstScene(first);
        bool settled = Commands.Settle(target);
        Console.WriteLine(settled ? "[start] " + target + " is active" : "[start] " + target + " not settled after 60 s");

        Commands.Run(Console.In, Console.IsInputRedirected);
    }
}
