/*
 * Drives the game from a text script. Run reads lines, drops blank ones and '#' comments, echoes
 * them if asked, and hands each to Execute. Execute parses a verb and its arguments and steps the
 * engine through EngineHost. Attach must be called first: it routes output, which otherwise goes
 * to the console, and it records each scene load, whose time Settle uses to wait for loading to go
 * quiet. A player number given to press, hold or keep lives in s_player for that one command only.
 * A malformed command prints an error but never ends the session.
 */
using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// The typed commands, as the README's table lists them.
public static class Commands
{
    const float MaxSeconds = 60f;
    static double s_lastLoadTime;
    static TextWriter s_out = Console.Out;
    static int s_player;

    /// <summary>
    /// Frame cap for the waits, rounded up; with a time step of 0.02 s it comes to 3000 frames.
    /// </summary>
    static int MaxFrames => (int)Math.Ceiling(MaxSeconds / EngineHost.TimeStep);

    // Prints each scene load and remembers when it came.
    public static void Attach(TextWriter output)
    {
        s_out = output;
        EngineHost.SceneLoaded += (scene, mode) =>
        {
            s_lastLoadTime = Time.realtimeSinceStartupAsDouble;
            s_out.WriteLine("[scene] " + scene.name + " (" + mode + ")");
        };
    }

    // Runs frames until the scene is active and no scene has loaded for 1.5 s, at most 60 s of game time.
    public static bool Settle(string scene)
    {
        // The quiet period is measured in real time, while the cap is counted in stepped frames.
        // Until Attach's handler first fires, s_lastLoadTime is 0, so only the scene check holds
        // it back.
        return EngineHost.StepUntil(() => SceneManager.GetActiveScene().name == scene && Time.realtimeSinceStartupAsDouble - s_lastLoadTime >= 1.5, MaxFrames);
    }

    // Reads commands until the input ends, `quit`, or the game quits.
    public static void Run(TextReader input, bool echo)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            if (echo)
            {
                s_out.WriteLine("> " + line);
            }
            if (!Execute(line))
            {
                return;
            }
            if (EngineHost.QuitRequested)
            {
                s_out.WriteLine("[quit] the game quit");
                return;
            }
        }
    }

    // Runs one command; false when it ends the session.
    public static bool Execute(string line)
    {
        // Needs at least one word. Run never passes a blank line, but an empty or all-space string
        // here leaves words empty and makes words[0] throw.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // rest is the raw text after the verb, with inner spacing kept. The search starts past the
        // verb, so a second word that also occurs inside the verb is not matched there; for "press
        // Jump", rest is "Jump".
        string rest = words.Length > 1 ? line.Substring(line.IndexOf(words[1], words[0].Length, StringComparison.Ordinal)) : "";
        string verb = words[0].ToLowerInvariant();
        // A leading player number is lifted out and the command re-run without it: "press 2 Jump"
        // sets s_player to 2 and executes "press  Jump". The finally block puts s_player back to 0
        // even if the inner call throws.
        if ((verb == "press" || verb == "hold" || verb == "keep") && words.Length > 2 && int.TryParse(words[1], out int player))
        {
            s_player = player;
            try
            {
                return Execute(words[0] + " " + rest.Substring(words[1].Length));
            }
            finally
            {
                s_player = 0;
            }
        }
        switch (verb)
        {
            case "press":
                if (rest.Length == 0)
                {
                    return Error("press <Action>");
                }
                int times = 1;
                // A trailing count needs a third word: "press Jump 3" presses Jump three times,
                // while "press 3" presses an action named "3". A count of zero or less presses
                // nothing and still returns true.
                if (words.Length > 2 && int.TryParse(words[words.Length - 1], out int count))
                {
                    times = count;
                    rest = string.Join(" ", words, 1, words.Length - 2);
                }
                for (int i = 0; i < times; i++)
                {
                    // The first press is preceded by Step(0) and every later one by an extra
                    // Step(1).
                    EngineHost.Step(i == 0 ? 0 : 1);
                    EngineHost.PressAction(rest, s_player);
                    EngineHost.Step();
                }
                return true;
            case "hold":
            case "keep":
                // Axis names may hold spaces, so the value and the frame count are read from the
                // end: "hold Move X 0.5 30" holds axis "Move X" at 0.5 for 30 frames. The value is
                // parsed in the invariant culture, so a dot is always the decimal mark.
                if (words.Length < 4 || !float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)
                    || !int.TryParse(words[words.Length - 1], out int holdFrames) || holdFrames < 1)
                {
                    return Error(verb + " <Axis> <value> <frames>");
                }
                EngineHost.HoldAxis(string.Join(" ", words, 1, words.Length - 3), value, holdFrames, s_player);
                // Only hold runs the frames here. keep returns at once, so the commands that
                // follow run during the frames handed to HoldAxis.
                if (verb == "hold")
                {
                    EngineHost.Step(holdFrames);
                }
                return true;
            case "key":
                // Enum.TryParse also accepts numbers, so text that starts with a digit is refused
                // and only a name can select the key.
                if (!Enum.TryParse(rest, true, out KeyCode key) || rest.Length == 0 || char.IsDigit(rest[0]))
                {
                    return Error("key <KeyCode>");
                }
                EngineHost.PressKey(key);
                EngineHost.Step();
                return true;
            case "device":
                if (!Enum.TryParse(rest, true, out Rewired.ControllerType device) || rest.Length == 0 || char.IsDigit(rest[0]))
                {
                    return Error("device <Joystick|Keyboard|Mouse>");
                }
                EngineHost.SetLastActiveController(device);
                EngineHost.Step();
                return true;
            case "wait":
                // A trailing 's' means seconds: "2.5s" runs 2.5 s of steps, while "30" runs 30
                // frames. A bare "s" fails both parses and prints the usage.
                if (rest.EndsWith("s") && float.TryParse(rest.TrimEnd('s'), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0f)
                {
                    EngineHost.StepSeconds(seconds);
                    return true;
                }
                if (int.TryParse(rest, out int frames) && frames >= 0)
                {
                    EngineHost.Step(frames);
                    return true;
                }
                return Error("wait <frames> | wait <seconds>s");
            case "until":
                if (rest.Length == 0)
                {
                    return Error("until <SceneName>");
                }
                bool reached = EngineHost.StepUntil(() => SceneManager.GetActiveScene().name == rest, MaxFrames);
                s_out.WriteLine(reached ? "[until] " + rest + " is active" : "[until] " + rest + " not active after " + MaxSeconds + " s");
                return true;
            case "screen":
                Screen();
                return true;
            case "quit":
                return false;
            default:
                return Error("unknown command '" + words[0] + "' (press, hold, keep, key, device, wait, until, screen, quit)");
        }
    }

    // The active scene, then each active text component's text (empty ones show nothing and are left out).
    static void Screen()
    {
        s_out.WriteLine("[screen] " + SceneManager.GetActiveScene().name);
        foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            if (text.isActiveAndEnabled && text.text.Length > 0)
            {
                s_out.WriteLine("  " + text.text);
            }
        }
        foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
        {
            if (text.isActiveAndEnabled && text.text.Length > 0)
            {
                s_out.WriteLine("  " + text.text);
            }
        }
    }

    static bool Error(string message)
    {
        s_out.WriteLine("[error] " + message);
        return true;
    }
}
