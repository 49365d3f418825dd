using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The UI pieces the start's scenes repeat: UI objects laid out in screen pixels, texts, images and menu buttons.
public static class BootUi
{
    // A UI object (RectTransform) at a position of its parent, with a size.
    public static GameObject Go(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f)
    {
        GameObject go = Build.Go(name, parent);
        RectTransform rect = go.AddComponent<RectTransform>();
        rect.localPosition = new Vector3(x, y, 0f);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        return go;
    }

    // A screen-space canvas; its raycaster finds the graphics under the fake cursor.
    public static Canvas Canvas(string name, Transform parent = null)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<GraphicRaycaster>();
        return go.AddComponent<Canvas>();
    }

    public static Image Image(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f)
    {
        Image image = Go(name, parent, x, y, width, height).AddComponent<Image>();
        image.sprite = Build.Sprite(name);
        return image;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "", float x = 0f, float y = 0f)
    {
        TextMeshProUGUI tmp = Go(name, parent, x, y).AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    // A text that shows a UI text of the data asset by id, in the current language.
    public static MultilanguageUIAutotext AutoText(string name, Transform parent, string id, float x = 0f, float y = 0f)
    {
        TextMeshProUGUI tmp = Text(name, parent, "", x, y);
        MultilanguageUIAutotext auto = tmp.gameObject.AddComponent<MultilanguageUIAutotext>();
        auto.tmpText = tmp;
        auto.id = id;
        return auto;
    }

    // A menu button: a clickable image (pointer and fake-cursor events through MenuImageButtonBehaviour),
    // its hover border, its label (by text id) and its navigation entry.
    public static ItemOptionMenuButtonBehaviour Button(string name, Transform parent, string textId, float x, float y, float width = 300f, float height = 60f)
    {
        GameObject go = Go(name, parent, x, y, width, height);
        go.AddComponent<Image>().sprite = Build.Sprite(name);
        MenuImageButtonBehaviour image = go.AddComponent<MenuImageButtonBehaviour>();
        ItemOptionMenuButtonBehaviour button = go.AddComponent<ItemOptionMenuButtonBehaviour>();
        Build.Set(button, "m_menuImageBehaviour", image);
        Build.Set(button, "m_buttonBorderImage", Image(name + "Border", go.transform, 0f, 0f, width, height));
        Build.Set(button, "m_buttonText", AutoText(name + "Text", go.transform, textId).tmpText);
        button.useTextHighlighting = true;
        button.navButton = go.AddComponent<NavItemButton>();
        return button;
    }

    // An option row of the options panels: label, value (by text id or as set text), hover background
    // and the row's own clickable background, which selects it for the D-pad's left and right.
    public static OptionMenuButtonController OptionRow(string name, Transform parent, string labelId, float y, string valueId = null)
    {
        GameObject go = Go(name, parent, 0f, y, 600f, 60f);
        go.AddComponent<Image>().sprite = Build.Sprite(name);
        OptionMenuButton background = go.AddComponent<OptionMenuButton>();
        NavItemButton nav = go.AddComponent<NavItemButton>();
        background.navigationButton = nav;

        OptionMenuButtonController row = go.AddComponent<OptionMenuButtonController>();
        row.Button_Background = background;
        row.navigationRef = nav;
        AutoText(name + "Label", go.transform, labelId, -150f, 0f);
        MultilanguageUIAutotext value = AutoText(name + "Value", go.transform, valueId, 150f, 0f);
        row.multilangUIText = value;
        row.selectorText = value.tmpText;
        row.BackgroundItemOver = Image(name + "Over", go.transform, 0f, 0f, 600f, 60f).gameObject;
        row.BackgroundItemOver.SetActive(false);
        row.BackgroundItemSelected = Image(name + "Selected", go.transform, 0f, 0f, 600f, 60f).gameObject;
        row.BackgroundItemSelected.SetActive(false);
        return row;
    }

    // The controllers panel: layout and rumble rows, and the gamepad picture whose button labels name
    // the actions of the chosen layout (A: Confirm on the bottom button, B: swapped with Cancel).
    public static ControllerMenuPanelController ControllerPanel(Transform r)
    {
        GameObject go = Go("PanelControllers", r, 800f, 0f, 700f, 720f);
        ControllerMenuPanelController panel = go.AddComponent<ControllerMenuPanelController>();
        panel.ButtonJoyStickMap = OptionRow("LayoutRow", go.transform, "Menu_ControllerLayout", 560f);
        panel.ButtonRumble = OptionRow("ControllerRumbleRow", go.transform, "Menu_Rumble", 480f, "Menu_On");
        panel.ControllerTypeSelection = Go("ControllerTypeSelection", go.transform, 0f, 300f);
        panel.ControllerTypePanelKeyboard = Go("ControllerTypePanelKeyboard", go.transform, 0f, 200f);
        panel.ControllerTypePanelJoystic = Go("ControllerTypePanelJoystic", go.transform, 0f, 200f);

        JoysticPanelKeyController pad = Go("XboxOnePad", panel.ControllerTypePanelJoystic.transform).AddComponent<JoysticPanelKeyController>();
        pad.joyType = ControllerMenuPanelController.JoystickType.XboxOne;
        float y = 0f;
        foreach (JoysticPanelKeyController.KeyObject key in pad.buttonObjects)
        {
            key.text = Text("Label" + key.button, pad.transform, "", 0f, y -= 20f);
        }
        pad.profiles.Add(Layout(ControllerMenuPanelController.ControlNames.Interact, ControllerMenuPanelController.ControlNames.Cancel));
        pad.profiles.Add(Layout(ControllerMenuPanelController.ControlNames.Cancel, ControllerMenuPanelController.ControlNames.Interact));
        panel.joyPanelController.Add(pad);
        return panel;
    }

    static ControllerMenuPanelController.ControlData.ControlSetup Layout(ControllerMenuPanelController.ControlNames cross, ControllerMenuPanelController.ControlNames circle)
    {
        var setup = new ControllerMenuPanelController.ControlData.ControlSetup();
        foreach (ControllerMenuPanelController.Assignment a in setup.Assignments)
        {
            a.names = new System.Collections.Generic.List<ControllerMenuPanelController.ControlNames>();
            if (a.button == ControllerMenuPanelController.ControlButtons.CROSS)
            {
                a.names.Add(cross);
            }
            if (a.button == ControllerMenuPanelController.ControlButtons.CIRCLE)
            {
                a.names.Add(circle);
            }
        }
        return setup;
    }
}
