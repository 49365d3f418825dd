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

    // The options: the main menu's, shown when they open.
    static OptionsMenuController OptionsScreen(Transform parent)
    {
        OptionsMenuController options = MenuScene.Options(parent);
        options.panelRoot.SetActive(false);
        return options;
    }

    // The save slots (A, B, C): the main menu's, here the load screen of the pause menu and the save screen the
    // flow opens, shown when the slots open.
    static SaveScreenController SaveScreen(Transform canvas)
    {
        SaveScreenController screen = MenuScene.SaveScreen(canvas);
        screen.view.viewRoot.SetActive(false);
        return screen;
    }
}
