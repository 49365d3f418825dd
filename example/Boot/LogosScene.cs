using System.Collections.Generic;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The first scene: the logos, and the objects that live on across scenes (Rewired's input manager, the
// loading curtain, the GOG Galaxy holder), plus the user data and language managers LogosFade sets up.
public static class LogosScene
{
    public static void Create()
    {
        RewiredInput();
        Build.Go("GogGalaxyManager").AddComponent<GogGalaxyManager>();
        LoadingCurtainsManager curtain = Curtain();

        Canvas canvas = BootUi.Canvas("LogosCanvas");
        Image background = BootUi.Image("Background", canvas.transform, 640f, 360f, 1280f, 720f);
        background.color = Color.black;
        var logos = new List<GameObject>
        {
            BootUi.Image("Logo_Publisher", canvas.transform, 640f, 360f, 600f, 300f).gameObject,
            BootUi.Image("Logo_Studio", canvas.transform, 640f, 360f, 600f, 300f).gameObject,
        };

        UserDataManager userData = Build.Add<UserDataManager>("UserDataManager");
        MultilanguageUIManager lang = Build.Add<MultilanguageUIManager>("MultilanguageUIManager");
        lang.dataManager = userData;

        LogosFade fade = Build.Add<LogosFade>("LogosFade");
        fade.logos = logos;
        fade.fadeTime = 1f;
        fade.activeTime = 2f;
        fade.sceneName = Scenes.MainMenu;
        fade.BGImage = background;
        fade.canvas = canvas.gameObject;
        fade.userDataManager = userData;
        fade.curtain = curtain;
        fade.langManager = lang;
    }

    // Rewired's InputManager object, in each scene as its prefab is; RewiredInputManagerSingletonFix keeps the
    // first one across scenes (a later copy destroys its own object). The first one also holds Rewired's data:
    // the layout rule sets UserInputManager picks by index (0 "Default", 1 "joyb") and the element names the
    // prompts list. Each scene that takes input holds the game's UserInputManager (the main menu on its own
    // object, gameplay in its components scene); the logos take none, so no input manager outlives its scene.
    public static GameObject RewiredInput()
    {
        if (RewiredInputManagerSingletonFix.GetInputManager() == null)
        {
            EngineHost.AddLayoutRuleSet("Default");
            EngineHost.AddLayoutRuleSet("joyb");
            string[,] maps =
            {
                // action, keyboard, joystick (Default), joystick (joyb)
                { "Confirm", "Enter", "A", "B" },
                { "Cancel", "Escape", "B", "A" },
                { "Menu", "Tab", "Y", "Y" },
                { "Options", "P", "Start", "Start" },
                { "Run", "Left Shift", "X", "X" },
                { "Aim", "Right Mouse Button", "Left Trigger", "Left Trigger" },
                { "Shoot", "Left Mouse Button", "Right Trigger", "Right Trigger" },
                { "Reload", "R", "Right Shoulder", "Right Shoulder" },
            };
            for (int i = 0; i < maps.GetLength(0); i++)
            {
                ControllerType keys = maps[i, 1].Contains("Mouse") ? ControllerType.Mouse : ControllerType.Keyboard;
                EngineHost.MapActionElement(keys, maps[i, 0], maps[i, 1]);
                EngineHost.MapActionElement(ControllerType.Joystick, maps[i, 0], maps[i, 2]);
                EngineHost.MapActionElement(ControllerType.Joystick, maps[i, 0], maps[i, 3], "joyb");
            }
        }

        GameObject go = Build.Go("Rewired Input Manager");
        go.AddComponent<InputManager>();
        go.AddComponent<RewiredInputManagerSingletonFix>();
        return go;
    }

    // The button prompt art of each device and layout (blank sprites named after what they show).
    public static HintableMarks Prompts()
    {
        HintableMarks marks = Build.Asset<HintableMarks>("HintableMarks");
        marks.defaultJoy = new ControlSpriteConfig { A = PromptMap("Gamepad_A"), B = PromptMap("Gamepad_B") };
        marks.mouse = new ControlSpriteConfig { A = PromptMap("Keyboard_A"), B = PromptMap("Keyboard_B") };
        marks.nintendoSwitch = new ControlSpriteConfig { A = PromptMap("Switch_A"), B = PromptMap("Switch_B") };
        return marks;
    }

    static ActionSpriteMap PromptMap(string prefix)
    {
        return new ActionSpriteMap
        {
            MainActionButton = Build.Sprite(prefix + "_MainActionButton"),
            CancelButton = Build.Sprite(prefix + "_CancelButton"),
            MoveCursor = Build.Sprite(prefix + "_MoveCursor"),
            Examinate = Build.Sprite(prefix + "_Examinate"),
            Rotate = Build.Sprite(prefix + "_Rotate"),
            MenuTopLeft = Build.Sprite(prefix + "_MenuTopLeft"),
            MenuTopRight = Build.Sprite(prefix + "_MenuTopRight"),
        };
    }

    // The full-screen fade with the loading text, the cinematic bars and the skip hint.
    public static LoadingCurtainsManager Curtain()
    {
        GameObject go = BootUi.Go("LoadingCurtains", null, 0f, 0f, 1280f, 720f);
        Canvas canvas = go.AddComponent<Canvas>();
        LoadingCurtainsManager curtain = go.AddComponent<LoadingCurtainsManager>();
        curtain.canvas = canvas;

        GameObject bars = BootUi.Go("CinematicBlackBars", go.transform, 640f, 360f, 1280f, 720f);
        curtain.topBar = BootUi.Image("TopBar", bars.transform, 0f, 310f, 1280f, 100f);
        curtain.bottomBar = BootUi.Image("BottomBar", bars.transform, 0f, -310f, 1280f, 100f);
        curtain.topBar.color = curtain.bottomBar.color = new Color(0f, 0f, 0f, 0f);
        bars.SetActive(false);
        curtain.CinematicBlackBars = bars;

        curtain.fadeImage = BootUi.Image("Fade", go.transform, 640f, 360f, 1280f, 720f);
        curtain.fadeImage.color = new Color(0f, 0f, 0f, 0f);

        TextMeshProUGUI loading = BootUi.Text("LoadingText", go.transform, "", 1100f, 60f);
        loading.gameObject.SetActive(false);
        curtain.loadingText = loading.gameObject;

        curtain.skipCinematicHint = BootUi.Image("SkipCinematicHint", go.transform, 1150f, 60f, 64f, 64f).gameObject;
        curtain.defaultInOutTime = 1f;
        curtain.defaultMinimumBlackTime = 0.5f;
        curtain.m_minimumBlackTime = 0.5f;
        return curtain;
    }
}
