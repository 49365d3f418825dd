using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

// The main menu: InitMenuManager with its managers and menus (base screen, options with their panels, the
// load screen), the fake cursor the controller moves over the buttons, a camera and an EventSystem.
// Laid out in screen pixels (1280x720): the fake cursor clicks what lies under it.
public static class MenuScene
{
    /// <summary>
    /// Every object the menu manager points to is built before InitMenuManager is added at the end,
    /// so each field it gets already has a live object.
    /// </summary>
    public static void Create()
    {
        SceneDataSO data = GameData.Get();

        GameObject camera = Build.Go("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Build.Go("EventSystem").AddComponent<EventSystem>();
        LogosScene.RewiredInput();
        Build.Add<UserInputManager>("UserInputManager").hintableMarks = LogosScene.Prompts();

        UserDataManager userData = Build.Add<UserDataManager>("UserDataManager");
        MultilanguageUIManager lang = Build.Add<MultilanguageUIManager>("MultilanguageUIManager");
        lang.AllScenesData = data;
        lang.dataManager = userData;
        QualitySettingsManager quality = Quality();
        MusicLooper music = Music(Build.Go("MusicManager"), data);

        Canvas canvas = BootUi.Canvas("MenuCanvas");
        Transform ui = canvas.transform;
        // Centred at (640, 360) and 1280x720 in size, the background covers the whole layout.
        BootUi.Image("Background", ui, 640f, 360f, 1280f, 720f);
        InitMenuController baseScreen = BaseScreen(ui);
        OptionsMenuController options = Options(ui);
        SaveScreenController saveScreen = SaveScreen(ui);
        ViewOptionsMenu optionsView = OptionsView(ui);
        // The version text starts empty at the lower right and is handed to InitMenuManager as
        // versionText.
        TextMeshProUGUI version = BootUi.Text("VersionText", ui, "", 1150f, 20f);
        // UI children draw in sibling order, so this overlay, made after every screen, covers them
        // all. It starts hidden.
        Image overlay = BootUi.Image("BlackScreenOverlay", ui, 640f, 360f, 1280f, 720f);
        overlay.color = Color.black;
        overlay.gameObject.SetActive(false);
        // The cursor is the canvas's last child so it draws above the overlay. It is given this
        // canvas's GraphicRaycaster, so it hits only this canvas's graphics.
        GameplayMenuFakeCursor cursor = FakeCursor(ui, canvas.GetComponent<GraphicRaycaster>());
        GenericMenuCursorHandler cursorHandler = Build.Add<GenericMenuCursorHandler>("MenuCursorHandler");
        cursorHandler.Cursor = cursor;

        InitMenuManager menu = Build.Add<InitMenuManager>("InitMenuManager");
        menu.gameData = data;
        menu.qualitySettingManager = quality;
        // One entry per menu state, each with its controller. A state missing here has no
        // controller to switch to.
        menu.menuRefs = new List<InitMenuManager.MenuControllers>
        {
            new InitMenuManager.MenuControllers { state = InitMenuManager.InitMenuState.BaseScreen, menuController = baseScreen },
            new InitMenuManager.MenuControllers { state = InitMenuManager.InitMenuState.Options, menuController = options },
            new InitMenuManager.MenuControllers { state = InitMenuManager.InitMenuState.SaveScreen, menuController = saveScreen },
        };
        // The same cursor handler is given both here and as menu.cursorHandler.
        menu.managers.genericCursorHandler = cursorHandler;
        menu.managers.dataManager = userData;
        menu.managers.multilangManager = lang;
        menu.cursorHandler = cursorHandler;
        menu.optionsView = optionsView;
        menu.saveScreenController = saveScreen;
        menu.musicManager = music;
        menu.blackScreenOverlay = overlay;
        menu.versionText = version;
    }

    // The graphics settings reach a post-processing profile with the three effects it sets, and the mixer's volumes.
    public static QualitySettingsManager Quality(Transform parent = null)
    {
        // With no parent, the manager goes wherever Build.Add puts parentless objects.
        QualitySettingsManager quality = Build.Add<QualitySettingsManager>("QualitySettingsManager", parent);
        PostProcessProfile profile = Build.Asset<PostProcessProfile>("QualityProfile");
        profile.settings.Add(Build.Asset<Tonemap>("Tonemap"));
        profile.settings.Add(Build.Asset<MotionBlur>("MotionBlur"));
        profile.settings.Add(Build.Asset<Grain>("Grain"));
        quality.volume = quality.gameObject.AddComponent<PostProcessVolume>();
        // A global volume applies its profile everywhere, with no collider or camera position
        // needed.
        quality.volume.isGlobal = true;
        quality.volume.profile = profile;
        quality.masterBus = Mixer();
        return quality;
    }

    /// <summary>
    /// One mixer is cached for every Quality and Music call, so the volumes the quality settings
    /// set reach every music manager's mixer.
    /// </summary>
    static AudioMixer s_mixer;

    // The master mixer: the quality settings set its volumes, the music managers its music effects.
    static AudioMixer Mixer()
    {
        if (s_mixer == null)
        {
            s_mixer = EngineHost.CreateAudioMixer("Master");
        }
        return s_mixer;
    }

    // A music manager (MusicLooper): six sources (normal, battle and puzzle pairs) and the mixer groups.
    public static MusicLooper Music(GameObject go, SceneDataSO data)
    {
        go.tag = "MusicManager";
        MusicLooper music = go.AddComponent<MusicLooper>();
        // The sources are named Source0 to Source5 under the manager. Their order in the array is
        // the order the looper receives them.
        music.audioSources = new AudioSource[6];
        for (int i = 0; i < 6; i++)
        {
            music.audioSources[i] = Build.Add<AudioSource>("Source" + i, go.transform);
        }
        music.data = data;
        music.masterMixer = Mixer();
        music.defaultMusicGroup = EngineHost.CreateAudioMixerGroup("Music");
        music.defaultShadowMusicGroup = EngineHost.CreateAudioMixerGroup("ShadowMusic");
        return music;
    }

    // New Game, Continue (hidden by the code without a save), Load, Options and Exit.
    static InitMenuController BaseScreen(Transform ui)
    {
        GameObject go = BootUi.Go("BaseScreen", ui);
        InitMenuController screen = go.AddComponent<InitMenuController>();
        // The buttons sit 80 px apart at x 640, from Continue at 420 down to Change user at 20.
        screen.refs.continueButton = BootUi.Button("ContinueButton", go.transform, "Menu_Continue", 640f, 420f);
        screen.refs.newGameButton = BootUi.Button("NewGameButton", go.transform, "Menu_NewGame", 640f, 340f);
        screen.refs.loadGameButton = BootUi.Button("LoadGameButton", go.transform, "Menu_LoadGame", 640f, 260f);
        screen.refs.optionsButton = BootUi.Button("OptionsButton", go.transform, "Menu_Options", 640f, 180f);
        screen.refs.exitButton = BootUi.Button("ExitButton", go.transform, "Menu_Exit", 640f, 100f);
        screen.refs.changeUserButton = BootUi.Button("ChangeUserButton", go.transform, "Menu_ChangeUser", 640f, 20f);
        // These are kept as GameObjects so they can be shown or hidden whole.
        screen.steamSubscribe = BootUi.AutoText("SteamSubscribe", go.transform, "Menu_SubscribeDemo", 1100f, 660f).gameObject;
        screen.demoVersion_Message = BootUi.AutoText("DemoVersionMessage", go.transform, "Menu_DemoVersion", 1100f, 620f).gameObject;
        return screen;
    }

    // The options: a list of panel buttons on the left and Back; the panels open on the right. The
    // brightness panel is the options' first-run screen.
    public static OptionsMenuController Options(Transform ui)
    {
        GameObject go = BootUi.Go("OptionsScreen", ui);
        OptionsMenuController options = go.AddComponent<OptionsMenuController>();
        GameObject root = BootUi.Go("OptionsPanelRoot", go.transform);
        options.panelRoot = root;
        Transform r = root.transform;

        // Entries are in left-menu order, one every 80 px from 560 down to 320. Back is at 160,
        // leaving a one-row gap.
        options.panelsData = new List<OptionMenuPanelData>
        {
            new OptionMenuPanelData { menuButton = BootUi.Button("GeneralButton", r, "OptionsMenu_LeftMenu_General", 200f, 560f), panelController = GeneralPanel(r) },
            new OptionMenuPanelData { menuButton = BootUi.Button("GraphicsButton", r, "OptionsMenu_LeftMenu_Graphics", 200f, 480f), panelController = GraphicsPanel(r) },
            new OptionMenuPanelData { menuButton = BootUi.Button("SoundButton", r, "OptionsMenu_LeftMenu_Sound", 200f, 400f), panelController = SoundPanel(r) },
            new OptionMenuPanelData { menuButton = BootUi.Button("ControllersButton", r, "OptionsMenu_LeftMenu_Controllers", 200f, 320f), panelController = BootUi.ControllerPanel(r) },
        };
        options.backButton = BootUi.Button("OptionsBackButton", r, "Menu_Back", 200f, 160f);
        // The brightness panel is not in panelsData, so the left menu never opens it. It is kept
        // only as brightnessPanel.
        options.brightnessPanel = BrightnessPanel(r);
        return options;
    }

    // OptionsMenuController finds the general panel by its name "PanelGeneral".
    static GeneralBaseMenuController GeneralPanel(Transform r)
    {
        GameObject go = BootUi.Go("PanelGeneral", r, 800f, 0f, 700f, 720f);
        GeneralBaseMenuController panel = go.AddComponent<GeneralBaseMenuController>();
        // The value shown beside each option row is a text id such as "Menu_On" or "1080P". It
        // needs an entry in GameData's menu texts.
        panel.ButtonLang = BootUi.OptionRow("LanguageRow", go.transform, "Menu_Language", 560f, "Menu_LanguageName");
        panel.ButtonRumble = BootUi.OptionRow("RumbleRow", go.transform, "Menu_Rumble", 480f, "Menu_On");
        panel.buttonBrightness = BootUi.Button("BrightnessButton", go.transform, "Menu_Brightness", 0f, 400f, 600f, 60f);
        return panel;
    }

    static GraphicsBaseMenuController GraphicsPanel(Transform r)
    {
        GameObject go = BootUi.Go("PanelGraphics", r, 800f, 0f, 700f, 720f);
        GraphicsBaseMenuController panel = go.AddComponent<GraphicsBaseMenuController>();
        Transform t = go.transform;
        // The rows are 70 px apart, from 600 down to 180.
        panel.ButtonTextureQuality = BootUi.OptionRow("TextureQualityRow", t, "Menu_TextureQuality", 600f, "Menu_VeryHigh");
        panel.ButtonShadowQuality = BootUi.OptionRow("ShadowQualityRow", t, "Menu_ShadowQuality", 530f, "Menu_VeryHigh");
        panel.ButtonVSync = BootUi.OptionRow("VSyncRow", t, "Menu_VSync", 460f, "Menu_On");
        panel.ButtonSResolution = BootUi.OptionRow("ResolutionRow", t, "Menu_Resolution", 390f, "1080P");
        panel.ButtonAntialiasing = BootUi.OptionRow("AntialiasingRow", t, "Menu_Antialiasing", 320f, "Menu_TAA");
        panel.ButtonMotionBlur = BootUi.OptionRow("MotionBlurRow", t, "Menu_MotionBlur", 250f, "Menu_Off");
        panel.ButtonGrain = BootUi.OptionRow("GrainRow", t, "Menu_Grain", 180f, "Menu_On");
        return panel;
    }

    // The volumes show as set texts ("100%").
    static SoundsBaseMenuController SoundPanel(Transform r)
    {
        GameObject go = BootUi.Go("PanelSound", r, 800f, 0f, 700f, 720f);
        SoundsBaseMenuController panel = go.AddComponent<SoundsBaseMenuController>();
        // These rows get no value id, so the sound controller writes their volume text.
        panel.ButtonMusicVolume = BootUi.OptionRow("MusicVolumeRow", go.transform, "Menu_MusicVolume", 560f);
        panel.ButtonSFXVolume = BootUi.OptionRow("SFXVolumeRow", go.transform, "Menu_SFXVolume", 480f);
        return panel;
    }

    // Continue shows on the first run (settings' brightnessShown), Back afterwards.
    static BrightnessMenuPanelController BrightnessPanel(Transform r)
    {
        GameObject go = BootUi.Go("PanelBrightness", r, 800f, 0f, 700f, 720f);
        BrightnessMenuPanelController panel = go.AddComponent<BrightnessMenuPanelController>();
        BootUi.AutoText("BrightnessHint", go.transform, "Menu_BrightnessHint", 0f, 640f);
        // The hint sits at 640, the row at 560, and Continue and Back 80 px apart below it.
        panel.buttonBrightness = BootUi.OptionRow("BrightnessRow", go.transform, "Menu_Brightness", 560f);
        panel.continueButton = BootUi.Button("BrightnessContinueButton", go.transform, "Menu_Continue", 0f, 400f);
        panel.backButton = BootUi.Button("BrightnessBackButton", go.transform, "Menu_Back", 0f, 320f);
        return panel;
    }

    // The three slots (A, B, C), Back, and the warnings' popups.
    public static SaveScreenController SaveScreen(Transform ui)
    {
        GameObject go = BootUi.Go("SaveScreen", ui);
        SaveScreenController screen = go.AddComponent<SaveScreenController>();
        GameObject viewGo = BootUi.Go("SaveScreenView", go.transform);
        SaveScreenView view = viewGo.AddComponent<SaveScreenView>();
        screen.view = view;

        view.viewRoot = BootUi.Go("ViewRoot", viewGo.transform);
        Transform root = view.viewRoot.transform;
        view.windowRootSaveSlot = BootUi.Go("WindowSaveSlots", root);
        Transform window = view.windowRootSaveSlot.transform;
        // Both titles share one position at (640, 620).
        view.MenuTitleLoad = BootUi.AutoText("TitleLoad", window, "Menu_LoadTitle", 640f, 620f).gameObject;
        view.MenuTitleSave = BootUi.AutoText("TitleSave", window, "Menu_SaveTitle", 640f, 620f).gameObject;
        // The slots are 120 px apart at 500, 380 and 260. Their slotName values are "1", "2" and
        // "3".
        view.saveSlots.slot1 = Slot("Slot1", window, "1", 500f);
        view.saveSlots.slot2 = Slot("Slot2", window, "2", 380f);
        view.saveSlots.slot3 = Slot("Slot3", window, "3", 260f);
        view.ButtonBack = BootUi.Button("SaveBackButton", window, "Menu_Back", 640f, 120f);
        // Load's Back and Confirm sit at the same height as the save Back, 240 px to either side
        // of centre.
        view.ButtonLoadBack = BootUi.Button("LoadBackButton", window, "Menu_Back", 400f, 120f);
        view.ButtonLoadConfirm = BootUi.Button("LoadConfirmButton", window, "Menu_Continue", 880f, 120f);

        // Each warning is a root holding its text and a Yes/No pair at 500 and 780. It starts
        // hidden.
        view.OverrideWarningScreenRoot = BootUi.Go("OverrideWarning", root);
        BootUi.AutoText("OverrideWarningText", view.OverrideWarningScreenRoot.transform, "Menu_OverwriteWarning", 640f, 420f);
        view.AcceptOverrideButton = BootUi.Button("AcceptOverrideButton", view.OverrideWarningScreenRoot.transform, "Menu_Yes", 500f, 320f, 200f, 60f);
        view.CancelOverrideButton = BootUi.Button("CancelOverrideButton", view.OverrideWarningScreenRoot.transform, "Menu_No", 780f, 320f, 200f, 60f);
        view.OverrideWarningScreenRoot.SetActive(false);

        view.LoadWarningScreenRoot = BootUi.Go("LoadWarning", root);
        BootUi.AutoText("LoadWarningText", view.LoadWarningScreenRoot.transform, "Menu_LoseDataWarning", 640f, 420f);
        view.LoadWarningAcceptButton = BootUi.Button("LoadWarningAcceptButton", view.LoadWarningScreenRoot.transform, "Menu_Yes", 500f, 320f, 200f, 60f);
        view.LoadWarningCancelButton = BootUi.Button("LoadWarningCancelButton", view.LoadWarningScreenRoot.transform, "Menu_No", 780f, 320f, 200f, 60f);
        view.LoadWarningScreenRoot.SetActive(false);

        view.exitDataLoseView.root = BootUi.Go("ExitWarning", root);
        BootUi.AutoText("ExitWarningText", view.exitDataLoseView.root.transform, "Menu_LoseDataWarning", 640f, 420f);
        view.exitDataLoseView.ok = BootUi.Button("ExitWarningOk", view.exitDataLoseView.root.transform, "Menu_Yes", 500f, 320f, 200f, 60f);
        view.exitDataLoseView.cancel = BootUi.Button("ExitWarningCancel", view.exitDataLoseView.root.transform, "Menu_No", 780f, 320f, 200f, 60f);
        view.exitDataLoseView.root.SetActive(false);

        // ScreenBlock is made after the warnings, so it draws above them. It is a full 1280x720
        // image and starts hidden.
        view.ScreenBlock = BootUi.Image("ScreenBlock", root, 640f, 360f, 1280f, 720f).gameObject;
        view.ScreenBlock.SetActive(false);
        return screen;
    }

    // A slot button: date, place, play time and picture when full; "empty" otherwise.
    static SaveSlotOnCanvas Slot(string name, Transform parent, string slotName, float y)
    {
        // The slot button has no text id; its children carry the text.
        ItemOptionMenuButtonBehaviour button = BootUi.Button(name, parent, null, 640f, y, 800f, 100f);
        SaveSlotOnCanvas slot = button.gameObject.AddComponent<SaveSlotOnCanvas>();
        slot.slotName = slotName;
        slot.NavItem = button.navButton;
        Transform t = button.transform;
        slot.ParentFull = BootUi.Go(name + "Full", t);
        // Positions are relative to the 800 px wide button, which spans -400 to 400. The number is
        // at -320, and the 120 px picture at 330 spans 270 to 390.
        slot.SlotNumber = BootUi.Text(name + "Number", slot.ParentFull.transform, "", -320f, 20f);
        slot.SaveName = BootUi.Text(name + "Place", slot.ParentFull.transform, "", -100f, 20f);
        slot.TimeStamp = BootUi.Text(name + "Date", slot.ParentFull.transform, "", 150f, 20f);
        slot.GameTime = BootUi.Text(name + "PlayTime", slot.ParentFull.transform, "", 150f, -20f);
        slot.SaveImage = BootUi.Image(name + "Picture", slot.ParentFull.transform, 330f, 0f, 120f, 80f);
        // Full starts hidden and Empty shown, so a slot reads as empty until its data is filled
        // in.
        slot.ParentFull.SetActive(false);
        slot.ParentEmpty = BootUi.Go(name + "Empty", t);
        slot.EmptySlotText = BootUi.AutoText(name + "EmptyText", slot.ParentEmpty.transform, "Menu_EmptySlot").tmpText;
        return slot;
    }

    // The main menu reads only the options view's debug info panel; its rows are off unless turned on.
    static ViewOptionsMenu OptionsView(Transform ui)
    {
        GameObject go = BootUi.Go("OptionsView", ui);
        ViewOptionsMenu view = go.AddComponent<ViewOptionsMenu>();
        // The debug block starts at (20, 700). Its rows step down by 20 px.
        GameObject debugGo = BootUi.Go("DebugBuildInfo", go.transform, 20f, 700f);
        DebugBuildInfo debug = debugGo.AddComponent<DebugBuildInfo>();
        debug.gameVersion = DebugRow("Version", debugGo.transform, 0f);
        debug.currentScene = DebugRow("Scene", debugGo.transform, -20f);
        debug.lastDoor = DebugRow("LastDoor", debugGo.transform, -40f);
        debug.fpsCount = DebugRow("Fps", debugGo.transform, -60f);
        view.panel_DebugViewInfo = debug;
        return view;
    }

    static TextMeshProUGUI DebugRow(string name, Transform parent, float y)
    {
        // Each text sits in its own hidden row. DebugBuildInfo gets the text, so showing it means
        // activating its parent row.
        GameObject row = BootUi.Go(name + "Row", parent, 0f, y);
        TextMeshProUGUI text = BootUi.Text(name, row.transform);
        row.SetActive(false);
        return text;
    }

    // The controller's cursor: a pointer image (the Normal pointer type) that the cursor handler moves onto
    // the selected option; what lies under it gets the clicks. It starts at y (the gameplay menu's at the centre).
    public static GameplayMenuFakeCursor FakeCursor(Transform ui, GraphicRaycaster raycaster, float y = 600f)
    {
        GameObject go = BootUi.Go("FakeCursor", ui, 640f, y, 32f, 32f);
        GameplayMenuFakeCursor cursor = go.AddComponent<GameplayMenuFakeCursor>();
        Image pointer = BootUi.Image("Pointer", go.transform, 0f, 0f, 32f, 32f);
        // Build.Set writes by field name, so these strings must match GameplayMenuFakeCursor's
        // field names.
        Build.Set(cursor, "m_pointerImage", pointer.rectTransform);
        // There is a single pointer type, Normal, whose default sprite is whatever the pointer
        // image already has.
        Build.Set(cursor, "pointerTypes", new[]
        {
            new GameplayMenuFakeCursor.PointerTypes { PointerType = "Normal", defaultSprite = pointer.sprite, PointerGO = pointer.gameObject, Pointer = GameplayMenuFakeCursor.PointerType.Normal },
        });
        Build.Set(cursor, "highlightColor", new Color(1f, 0.8f, 0.4f, 1f));
        cursor.m_Raycaster = raycaster;
        return cursor;
    }
}
