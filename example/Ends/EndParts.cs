using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

// Pieces the end scenes share, as their scene files hold them.
public static class EndParts
{
    // A screen canvas that takes mouse clicks, and the scene's event system.
    public static Transform Canvas(string name)
    {
        var canvas = BootUi.Canvas(name).transform;
        Add<EventSystem>("EventSystem");
        return canvas;
    }

    // A menu option at y on the canvas: the button (MenuImageButtonBehaviour, its click wired to
    // clickBottleNeck as the scene's OnClick list holds it), its hover border and its label.
    public static ItemOptionMenuButtonBehaviour OptionButton(string name, string label, Transform parent, float y)
    {
        var option = Add<ItemOptionMenuButtonBehaviour>(name, parent);
        option.transform.localPosition = new Vector3(0, y, 0);
        var button = option.gameObject.AddComponent<MenuImageButtonBehaviour>();
        button.onClick.AddListener(button.clickBottleNeck);
        Set(option, "m_menuImageBehaviour", button);
        Set(option, "m_buttonBorderImage", Add<Image>("Border", option.transform));
        Set(option, "m_buttonText", BootUi.Text("Text", option.transform, label));
        option.useTextHighlighting = true;
        return option;
    }
}
