using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

// The start, menu and save jobs (J2-J7, J9, J14, J15) run from the start with the example's typed commands.
public class MenuJobTests : GameRun
{
    const string Down = "hold Vertical DPAD -1 2";
    const string Left = "hold Horizontal DPAD -1 2";
    const string Right = "hold Horizontal DPAD 1 2";
    // From the first run's brightness screen to a new game's free play in the hall.
    static readonly string[] NewGame = { "press Cancel", "wait 30", "press Confirm", "until Hall", "wait 3s" };
    // From the hall's entrance into the save point behind it, then its save screen on the first slot.
    static readonly string[] SavePoint = { "hold Vertical Axis -1 40", "wait 20", "press Confirm", "wait 60" };

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static string State => Find<GameplaySceneManager>().stateMachine.CurrentState.ToString();

    // As quitting and starting the game again, to the main menu.
    void Reboot()
    {
        Restart();
        Scenes.RegisterAll();
        EngineHost.SetLastActiveController(Rewired.ControllerType.Joystick);
        Log.Clear();
        Assert.True(Start());
    }

    // J2: New Game on the base screen starts fresh data in the first room and reaches free play at its entrance.
    [Fact]
    public void NewGameStartsTheFirstRoomInFreePlay()
    {
        Assert.True(Start());
        Type(NewGame);
        Assert.Equal("Hall", ActiveScene);
        Assert.Equal("FreePlay", State);
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, -3f), Find<PlayerController>().transform.position) < 0.01f);
        Assert.Equal(0, Find<GameplaySceneManager>().GetUserDataManager().GetSaveCount());
    }

    // J3: Load Game lists the slots (place, date, play time) and loads the chosen one, not the newest, with its data.
    [Fact]
    public void LoadGameLoadsTheChosenSlotWithItsData()
    {
        Assert.True(Start());
        Type(NewGame);
        var gsm = Find<GameplaySceneManager>();
        gsm.GetUserDataManager().UpdatePlayer(new PlayerSaveData(40, true, false));
        gsm.SaveCurrDataOnSlot("A", null);
        Type("wait 60");
        gsm.GetUserDataManager().UpdatePlayer(new PlayerSaveData(70, true, false));
        gsm.SaveCurrDataOnSlot("B", null);

        Reboot();
        Type(Down, "wait 2", Down, "wait 10", "press Confirm", "wait 30", "screen");
        Assert.Equal(2, Log.Count(l => l == "  Hall"));
        Assert.Contains("  Empty slot", Log);
        Type("press Confirm", "until Hall", "wait 3s");
        Assert.Equal("FreePlay", State);
        Assert.Equal(40f, Find<GameplaySceneManager>().GetUserDataManager().GetPlayerHealth());
    }

    // J4: the save point's save screen (MenuSaveSlots) selects the second slot and the SaveGame node writes
    // it (UserDataManager.HardSave); the puzzle exits to free play and the load screen lists the slot.
    [Fact]
    public void TheSaveScreenWritesTheChosenSlotAndTheLoadScreenListsIt()
    {
        Assert.True(Start());
        Type(NewGame);
        Type(SavePoint);
        Type("screen", Down, "wait 20", "press Confirm", "wait 60");
        Assert.Contains("  Save game", Log);
        Assert.True(File.Exists(Path.Combine(DataPath, "Saves", "savefileB")));
        Assert.False(File.Exists(Path.Combine(DataPath, "Saves", "savefileA")));
        Assert.Equal("FreePlay", State);

        Reboot();
        Type(Down, "wait 2", Down, "wait 10", "press Confirm", "wait 30", "screen");
        int slot2 = Log.IndexOf("  Slot 2");
        Assert.True(slot2 > 0);
        Assert.Equal("  Hall", Log[slot2 + 1]);
        Assert.Equal("  Empty slot", Log[slot2 - 1]);
    }

    // J5, J36: the first-run brightness screen takes the D-pad and Continue; the graphics panel shows each
    // effect's state and its row flips it; the sound panel's music row takes the D-pad; Back writes the
    // settings, the menu answers on, and the next boot applies them to the volume profile and the mixer
    // without the first-run screen.
    [Fact]
    public void OptionsAreWrittenOnBackAndAppliedOnTheNextBoot()
    {
        Assert.True(Start());
        Type(Left, "wait 10", Down, "wait 10", "press Confirm", "wait 30");
        Type(Down, "wait 2", Down, "wait 10", "press Confirm", "wait 30");
        Type(Down, "wait 10", "press Confirm", "wait 30", "screen");
        Assert.Equal("  Off", Log[Log.IndexOf("  Motion blur") + 1]);
        Assert.Equal("  On", Log[Log.IndexOf("  Film grain") + 1]);
        for (int row = 0; row < 6; row++)
        {
            Type(Down, "wait 10");
        }
        Type(Right, "wait 10", "press Cancel", "wait 20", Down, "wait 10", "press Confirm", "wait 30");
        Type(Left, "wait 10", "screen", "press Cancel", "wait 20", "press Cancel", "wait 30");
        Assert.Contains("  90%", Log);
        Assert.True(File.Exists(Path.Combine(DataPath, "Saves", "usersettings")));
        Type("press Confirm", "until Hall");
        Assert.Equal("Hall", ActiveScene);

        Reboot();
        Type("screen");
        Assert.Contains("  New Game", Log);
        Assert.DoesNotContain("  Adjust the brightness until the symbol is barely visible", Log);
        var quality = Find<QualitySettingsManager>();
        Assert.Equal(1.0833f, quality.volume.profile.GetSetting<Tonemap>().gamma.value, 3);
        Assert.False(quality.volume.profile.GetSetting<Grain>().active);
        quality.masterBus.GetFloat("MusicSlider", out float music);
        Assert.Equal(Mathf.Log10(0.9f) * 20, music, 3);
    }

    // J6: the language row of the General panel changes the language, and every text on screen follows.
    [Fact]
    public void TextsFollowALanguageChange()
    {
        Assert.True(Start());
        Type("press Cancel", "wait 30", Down, "wait 2", Down, "wait 10", "press Confirm", "wait 30", "press Confirm", "wait 30", "screen");
        Assert.Contains("  English", Log);
        Assert.Contains("  Graphics", Log);
        Log.Clear();
        Type(Right, "wait 10", "screen");
        Assert.Contains("  Español", Log);
        Assert.Contains("  Gráficos", Log);
        Assert.DoesNotContain("  Graphics", Log);
    }

    // J7: Exit to main menu in the pause menu asks first, then the main menu loads; Exit there quits.
    [Fact]
    public void ExitFromGameplayAsksThenTheMenuExitQuits()
    {
        Assert.True(Start());
        Type(NewGame);
        Type("press Options", "wait 30", Down, "wait 2", Down, "wait 10", "press Confirm", "wait 30", "screen");
        Assert.Contains("  Unsaved progress will be lost. Exit?", Log);
        Type(Left, "wait 10", "press Confirm", "until MenuInit", "wait 2s");
        Assert.Equal("MenuInit", ActiveScene);
        Assert.False(EngineHost.QuitRequested);
        Type(Down, "wait 2", Down, "wait 2", Down, "wait 10", "press Confirm");
        Assert.True(EngineHost.QuitRequested);
    }

    // J9: an in-game load goes behind the curtain with the room's name as loading text, hops through
    // LoadMidScene, loads the room additively, then lifts the curtain in free play.
    [Fact]
    public void AnInGameLoadHopsThroughTheMidSceneBehindTheCurtain()
    {
        Assert.True(Start());
        Type(NewGame);
        Type(SavePoint);
        Type("press Confirm", "wait 60", "press Options", "wait 30", Down, "wait 10", "press Confirm", "wait 30", "press Confirm", "wait 30", Left, "wait 10");
        Log.Clear();
        Type("press Confirm");
        var curtain = Find<LoadingCurtainsManager>();
        Assert.True(EngineHost.StepUntil(() => curtain.loadingText.activeSelf, 300));
        Assert.Equal("Hall", curtain.loadingText.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(1f, curtain.fadeImage.color.a);
        Type("wait 3s");
        Assert.Equal(new[] { "[scene] LoadMidScene (Single)", "[scene] Hall (Additive)", "[scene] GameplaySceneComponents (Additive)" },
            Log.Where(l => l.StartsWith("[scene]")));
        Assert.Equal(0f, curtain.fadeImage.color.a);
        Assert.Equal("FreePlay", State);
    }

    // J15: the hint prompts follow the device last used; the controllers panel's layout row switches
    // Rewired's layout rule set, so the prompts, the action's button and the pad picture follow it.
    [Fact]
    public void PromptsFollowTheDeviceAndTheChosenLayout()
    {
        Assert.True(Start());
        Type(NewGame);
        var marks = Object.FindObjectsOfType<SwapSpriteControls>(true);
        Assert.NotEmpty(marks);
        System.Func<string> prompt = () => string.Join(",", marks.Select(m => m.GetComponent<SpriteRenderer>().sprite.name).Distinct())
            + " " + string.Join(",", UserInputManager.GetButtonNamesForAction("Confirm"));
        Assert.Equal("Joy_A A", prompt());
        Type("device Keyboard");
        Assert.Equal("Key_E Enter", prompt());
        Type("device Joystick", "press Options", "wait 30", "press Confirm", "wait 30", Down, "wait 2", Down, "wait 2", Down, "wait 10", "press Confirm", "wait 30");
        Log.Clear();
        Type(Right, "wait 10", "screen");
        Assert.Equal("Joy_B B", prompt());
        Assert.Equal(new[] { "  SlotB", "  Vibration", "  On", "  Cancel", "  Interact" }, Log.Skip(Log.IndexOf("  Button layout") + 1).Take(5));
    }

    // J14: the cheat key sequence unlocks the debug menu; the D-pad turns its pages: the items page adds
    // the shown item, the scene page teleports to the shown room through the hop, Reload on the
    // switches page gives her the lantern, and the load test
    // page starts the load test, which cycles its test rooms through LoadTest_MidScene, or the normal test,
    // which takes the game through its rooms.
    [Fact]
    public void TheCheatOpensTheDebugMenuWhosePagesAddTeleportAndRunTheLoadTest()
    {
        string[] cheat = { "key Z", "key E", "key F", "key C", "key K", "key L", "key Z", "key E", "key F", "key C", "key K", "key L" };
        Assert.True(Start());
        Type(NewGame);
        Type("device Keyboard", "press OpenDebugMenuA", "device Joystick");
        var menu = Find<DebugMenu>();
        Assert.False(DebugMenu.GetStatus());
        Type(cheat);
        Type("device Keyboard", "press OpenDebugMenuA", "device Joystick", Right, "wait 2", Down, "wait 2", "press LanternSwitch");
        Assert.True(menu.panel.activeSelf);
        Assert.Equal("Items", menu.title.text);
        string item = menu.Label2.text;
        Assert.Contains(Find<GameplaySceneManager>().GetUserDataManager().GetUserItems(), i => i.CollectableId == item);

        Type(Left, "wait 2", Down, "wait 2", Down, "wait 2", "press LanternSwitch", "wait 5s");
        Assert.Equal("Room_Office", menu.Label2.text);
        Assert.Equal("Office", ActiveScene);

        Type(Right, "wait 2", Right, "wait 2", "press Reload", "wait 10");
        Assert.True(Find<PlayerController>().GetLanternStatus());
        Type(Left, "wait 2", Left, "wait 2");

        Log.Clear();
        Type(Right, "wait 2", Right, "wait 2", Right, "wait 2", Right, "wait 2", "press Reload", "wait 20s");
        Assert.Equal(new[] { "[scene] LoadTest_init (Single)", "[scene] LoadTest_MidScene (Additive)", "[scene] LoadTest_Bathroom_A (Additive)",
            "[scene] LoadTest_MidScene (Additive)", "[scene] LoadTest_Corridor_1C (Additive)", "[scene] LoadTest_MidScene (Additive)", "[scene] LoadTest_WaitingRoom (Additive)" },
            Log.Where(l => l.StartsWith("[scene]")).Take(7));

        Reboot();
        Type(NewGame);
        Type(cheat);
        Type("device Keyboard", "press OpenDebugMenuA", "device Joystick", Left, "wait 2", "press SkipRight", "wait 10s");
        Assert.Equal(new[] { "[scene] LoadTest_init_Normal (Single)", "[scene] LoadMidScene (Additive)", "[scene] Bathroom_A (Additive)",
            "[scene] LoadMidScene (Additive)", "[scene] Corridor_1C (Additive)" }, Log.Where(l => l.StartsWith("[scene]")).Skip(5).Take(5));
    }
}
