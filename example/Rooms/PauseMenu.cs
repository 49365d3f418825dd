using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The gameplay pause menu (Options action): Options (the same panels as the main menu's), Load
// (the save slots, also the save screen the flow opens) and Exit to the main menu with its warning.
// Laid out in screen pixels (1280x720) with the start's UI pieces, as the main menu is.
public static partial class Rooms
{
    static ViewOptionsMenu PauseMenu(Transform canvas, DebugBuildInfo debugInfo)
    {
        GameObject go = BootUi.Go("PauseMenu", canvas);
        ViewOptionsMenu view = go.AddComponent<ViewOptionsMenu>();
        GameObject items = BootUi.Go("PanelItems", go.transform);
        items.SetActive(false);
        Build.Set(view, "PanelItems", items);
        GameObject gamma = BootUi.Go("GammaView", go.transform);
        gamma.SetActive(false);
        Build.Set(view, "GammaView", gamma);
        view.optionsMenuButton = PauseButton("PauseOptions", items.transform, "Menu_Options", 480f);
        view.LoadGameButton = PauseButton("PauseLoad", items.transform, "Menu_LoadGame", 400f);
        view.exitMainMenuButton = PauseButton("PauseExit", items.transform, "Menu_ExitToMainMenu", 320f);

        GameObject warningGo = BootUi.Go("ExitWarning", go.transform);
        ExitGameWaringController warning = warningGo.AddComponent<ExitGameWaringController>();
        warning.root = BootUi.Go("ExitWarningRoot", warningGo.transform);
        BootUi.AutoText("ExitWarningText", warning.root.transform, "Menu_ExitWarning", 640f, 420f);
        warning.buttonOk = BootUi.Button("ExitWarningOk", warning.root.transform, "Menu_Yes", 500f, 320f, 200f, 60f);
        warning.buttonCancel = BootUi.Button("ExitWarningCancel", warning.root.transform, "Menu_No", 780f, 320f, 200f, 60f);
        warning.root.SetActive(false);
        view.exitGameWaringController = warning;

        view.OptionsMenuController = OptionsScreen(go.transform);
        view.panel_DebugViewInfo = debugInfo;
        return view;
    }

    // A pause menu entry: its background takes the fake cursor's clicks; its highlight shows on hover.
    static OptionMenuButton PauseButton(string name, Transform parent, string textId, float y)
    {
        GameObject go = BootUi.Go(name, parent, 640f, y, 400f, 60f);
        go.AddComponent<Image>().sprite = Build.Sprite(name);
        OptionMenuButton button = go.AddComponent<OptionMenuButton>();
        button.navigationButton = go.AddComponent<NavItemButton>();
        button.highlightImage = BootUi.Image(name + "Highlight", go.transform, 0f, 0f, 400f, 60f).gameObject;
        button.highlightImage.SetActive(false);
        button.defaultImage = BootUi.Image(name + "Default", go.transform, 0f, 0f, 400f, 60f).gameObject;
        BootUi.AutoText(name + "Text", go.transform, textId);
        return button;
    }

    // The options: panel buttons on the left and Back; the panels open on the right.
    static OptionsMenuController OptionsScreen(Transform parent)
    {
        GameObject go = BootUi.Go("OptionsScreen", parent);
        OptionsMenuController options = go.AddComponent<OptionsMenuController>();
        GameObject root = BootUi.Go("OptionsPanelRoot", go.transform);
        options.panelRoot = root;
        Transform r = root.transform;

        // OptionsMenuController finds the general panel by its name "PanelGeneral".
        GameObject generalGo = BootUi.Go("PanelGeneral", r, 800f, 0f, 700f, 720f);
        GeneralBaseMenuController general = generalGo.AddComponent<GeneralBaseMenuController>();
        general.ButtonLang = BootUi.OptionRow("LanguageRow", generalGo.transform, "Menu_Language", 560f, "Menu_LanguageName");
        general.ButtonRumble = BootUi.OptionRow("RumbleRow", generalGo.transform, "Menu_Rumble", 480f, "Menu_On");
        general.buttonBrightness = BootUi.Button("BrightnessButton", generalGo.transform, "Menu_Brightness", 0f, 400f, 600f, 60f);

        GameObject graphicsGo = BootUi.Go("PanelGraphics", r, 800f, 0f, 700f, 720f);
        GraphicsBaseMenuController graphics = graphicsGo.AddComponent<GraphicsBaseMenuController>();
        Transform g = graphicsGo.transform;
        graphics.ButtonTextureQuality = BootUi.OptionRow("TextureQualityRow", g, "Menu_TextureQuality", 600f, "Menu_VeryHigh");
        graphics.ButtonShadowQuality = BootUi.OptionRow("ShadowQualityRow", g, "Menu_ShadowQuality", 530f, "Menu_VeryHigh");
        graphics.ButtonVSync = BootUi.OptionRow("VSyncRow", g, "Menu_VSync", 460f, "Menu_On");
        graphics.ButtonSResolution = BootUi.OptionRow("ResolutionRow", g, "Menu_Resolution", 390f, "1080P");
        graphics.ButtonAntialiasing = BootUi.OptionRow("AntialiasingRow", g, "Menu_Antialiasing", 320f, "Menu_TAA");
        graphics.ButtonMotionBlur = BootUi.OptionRow("MotionBlurRow", g, "Menu_MotionBlur", 250f, "Menu_Off");
        graphics.ButtonGrain = BootUi.OptionRow("GrainRow", g, "Menu_Grain", 180f, "Menu_On");

        GameObject soundGo = BootUi.Go("PanelSound", r, 800f, 0f, 700f, 720f);
        SoundsBaseMenuController sound = soundGo.AddComponent<SoundsBaseMenuController>();
        sound.ButtonMusicVolume = BootUi.OptionRow("MusicVolumeRow", soundGo.transform, "Menu_MusicVolume", 560f);
        sound.ButtonSFXVolume = BootUi.OptionRow("SFXVolumeRow", soundGo.transform, "Menu_SFXVolume", 480f);

        ControllerMenuPanelController controllers = BootUi.ControllerPanel(r);

        options.panelsData = new List<OptionMenuPanelData>
        {
            new OptionMenuPanelData { menuButton = BootUi.Button("GeneralButton", r, "OptionsMenu_LeftMenu_General", 200f, 560f), panelController = general },
            new OptionMenuPanelData { menuButton = BootUi.Button("GraphicsButton", r, "OptionsMenu_LeftMenu_Graphics", 200f, 480f), panelController = graphics },
            new OptionMenuPanelData { menuButton = BootUi.Button("SoundButton", r, "OptionsMenu_LeftMenu_Sound", 200f, 400f), panelController = sound },
            new OptionMenuPanelData { menuButton = BootUi.Button("ControllersButton", r, "OptionsMenu_LeftMenu_Controllers", 200f, 320f), panelController = controllers },
        };
        options.backButton = BootUi.Button("OptionsBackButton", r, "Menu_Back", 200f, 160f);

        GameObject brightnessGo = BootUi.Go("PanelBrightness", r, 800f, 0f, 700f, 720f);
        BrightnessMenuPanelController brightness = brightnessGo.AddComponent<BrightnessMenuPanelController>();
        BootUi.AutoText("BrightnessHint", brightnessGo.transform, "Menu_BrightnessHint", 0f, 640f);
        brightness.buttonBrightness = BootUi.OptionRow("BrightnessRow", brightnessGo.transform, "Menu_Brightness", 560f);
        brightness.continueButton = BootUi.Button("BrightnessContinueButton", brightnessGo.transform, "Menu_Continue", 0f, 400f);
        brightness.backButton = BootUi.Button("BrightnessBackButton", brightnessGo.transform, "Menu_Back", 0f, 320f);
        options.brightnessPanel = brightness;
        root.SetActive(false); // shown when the options open
        return options;
    }

    // The save slots (A, B, C): the load screen of the pause menu and the save screen the flow opens.
    static SaveScreenController SaveScreen(Transform canvas)
    {
        GameObject go = BootUi.Go("SaveScreen", canvas);
        SaveScreenController screen = go.AddComponent<SaveScreenController>();
        GameObject viewGo = BootUi.Go("SaveScreenView", go.transform);
        SaveScreenView view = viewGo.AddComponent<SaveScreenView>();
        screen.view = view;

        view.viewRoot = BootUi.Go("ViewRoot", viewGo.transform);
        Transform root = view.viewRoot.transform;
        view.windowRootSaveSlot = BootUi.Go("WindowSaveSlots", root);
        Transform window = view.windowRootSaveSlot.transform;
        view.MenuTitleLoad = BootUi.AutoText("TitleLoad", window, "Menu_LoadTitle", 640f, 620f).gameObject;
        view.MenuTitleSave = BootUi.AutoText("TitleSave", window, "Menu_SaveTitle", 640f, 620f).gameObject;
        view.saveSlots.slot1 = SaveSlot("Slot1", window, "1", 500f);
        view.saveSlots.slot2 = SaveSlot("Slot2", window, "2", 380f);
        view.saveSlots.slot3 = SaveSlot("Slot3", window, "3", 260f);
        view.ButtonBack = BootUi.Button("SaveBackButton", window, "Menu_Back", 640f, 120f);
        view.ButtonLoadBack = BootUi.Button("LoadBackButton", window, "Menu_Back", 400f, 120f);
        view.ButtonLoadConfirm = BootUi.Button("LoadConfirmButton", window, "Menu_Continue", 880f, 120f);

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

        view.ScreenBlock = BootUi.Image("ScreenBlock", root, 640f, 360f, 1280f, 720f).gameObject;
        view.ScreenBlock.SetActive(false);
        view.viewRoot.SetActive(false); // shown when the slots open
        return screen;
    }

    // A slot button: date, place, play time and picture when full; "empty" otherwise.
    static SaveSlotOnCanvas SaveSlot(string name, Transform parent, string slotName, float y)
    {
        ItemOptionMenuButtonBehaviour button = BootUi.Button(name, parent, null, 640f, y, 800f, 100f);
        SaveSlotOnCanvas slot = button.gameObject.AddComponent<SaveSlotOnCanvas>();
        slot.slotName = slotName;
        slot.NavItem = button.navButton;
        Transform t = button.transform;
        slot.ParentFull = BootUi.Go(name + "Full", t);
        slot.SlotNumber = BootUi.Text(name + "Number", slot.ParentFull.transform, "", -320f, 20f);
        slot.SaveName = BootUi.Text(name + "Place", slot.ParentFull.transform, "", -100f, 20f);
        slot.TimeStamp = BootUi.Text(name + "Date", slot.ParentFull.transform, "", 150f, 20f);
        slot.GameTime = BootUi.Text(name + "PlayTime", slot.ParentFull.transform, "", 150f, -20f);
        slot.SaveImage = BootUi.Image(name + "Picture", slot.ParentFull.transform, 330f, 0f, 120f, 80f);
        slot.ParentFull.SetActive(false);
        slot.ParentEmpty = BootUi.Go(name + "Empty", t);
        slot.EmptySlotText = BootUi.AutoText(name + "EmptyText", slot.ParentEmpty.transform, "Menu_EmptySlot").tmpText;
        return slot;
    }
}
