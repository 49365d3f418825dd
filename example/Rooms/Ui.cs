using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Small pieces of the gameplay HUD and menus that recur: UI objects, texts, images and buttons.
public static partial class Rooms
{
    // A UI object: a GameObject with a RectTransform, laid out in screen pixels (1280x720) at a
    // position of its parent, as the start's menus are (the fake cursor clicks what lies under it).
    static GameObject UiGo(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f)
    {
        GameObject go = Build.Go(name, parent);
        RectTransform rect = go.AddComponent<RectTransform>();
        rect.localPosition = new Vector3(x, y, 0f);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        return go;
    }

    static T Ui<T>(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f) where T : Component
    {
        return UiGo(name, parent, x, y, width, height).AddComponent<T>();
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "", float x = 0f, float y = 0f)
    {
        TextMeshProUGUI tmp = Ui<TextMeshProUGUI>(name, parent, x, y);
        tmp.text = text;
        return tmp;
    }

    static Image Image(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f)
    {
        Image image = Ui<Image>(name, parent, x, y, width, height);
        image.sprite = Build.Sprite(name);
        return image;
    }

    // A text that shows a UI text of the data asset by id, in the current language.
    static MultilanguageUIAutotext AutoText(string name, Transform parent, string id, float x = 0f, float y = 0f)
    {
        TextMeshProUGUI tmp = Text(name, parent, "", x, y);
        MultilanguageUIAutotext auto = tmp.gameObject.AddComponent<MultilanguageUIAutotext>();
        auto.tmpText = tmp;
        auto.id = id;
        return auto;
    }

    // A clickable image of the menus (pointer events arrive through MenuImageButtonBehaviour).
    static MenuImageButtonBehaviour ImageButton(GameObject go)
    {
        go.AddComponent<Image>().sprite = Build.Sprite(go.name);
        return go.AddComponent<MenuImageButtonBehaviour>();
    }

    // A top-panel style button: image, border and a navigation entry.
    static TopPanelButton TopButton(string name, Transform parent, float x = 0f, float y = 0f, float width = 200f, float height = 60f)
    {
        GameObject go = UiGo(name, parent, x, y, width, height);
        MenuImageButtonBehaviour image = ImageButton(go);
        TopPanelButton button = go.AddComponent<TopPanelButton>();
        Build.Set(button, "m_menuImageBehaviour", image);
        Build.Set(button, "m_buttonBorderImage", Image(name + "Border", go.transform, 0f, 0f, width, height));
        button.navButton = go.AddComponent<NavItemButton>();
        return button;
    }

    // A button of the item option lists and page arrows.
    static ItemOptionMenuButtonBehaviour OptionButton(string name, Transform parent, string text = "", float x = 0f, float y = 0f, float width = 200f, float height = 60f)
    {
        GameObject go = UiGo(name, parent, x, y, width, height);
        MenuImageButtonBehaviour image = ImageButton(go);
        ItemOptionMenuButtonBehaviour button = go.AddComponent<ItemOptionMenuButtonBehaviour>();
        Build.Set(button, "m_menuImageBehaviour", image);
        Build.Set(button, "m_buttonBorderImage", Image(name + "Border", go.transform, 0f, 0f, width, height));
        Build.Set(button, "m_buttonText", Text(name + "Text", go.transform, text));
        button.navButton = go.AddComponent<NavItemButton>();
        return button;
    }

    // The count badge of a grid slot (background and number).
    static GridItemItemCount CountBadge(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject go = UiGo(name, parent, x, y, 60f, 30f);
        GridItemItemCount count = go.AddComponent<GridItemItemCount>();
        Build.Set(count, "BackgroundImage", Image(name + "Background", go.transform, 0f, 0f, 60f, 30f).gameObject);
        Build.Set(count, "Text", Text(name + "Text", go.transform, "0").gameObject);
        return count;
    }
}

// The engine's vertical layout group: lays the active children of a list out downwards, one row
// apart, as the list's UI layout would.
public class VerticalStack : MonoBehaviour
{
    public float spacing = 70f;

    void LateUpdate()
    {
        int row = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(0f, -spacing * row++, 0f);
            }
        }
    }
}
