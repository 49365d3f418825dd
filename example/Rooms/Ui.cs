using UnityEngine;
using UnityEngine.UI;
using static BootUi;

// Small pieces of the gameplay HUD and menus that recur: typed UI objects and buttons (on BootUi's UI
// objects, texts and images).
public static partial class Rooms
{
    static T Ui<T>(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f) where T : Component
    {
        return Go(name, parent, x, y, width, height).AddComponent<T>();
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
        GameObject go = Go(name, parent, x, y, width, height);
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
        GameObject go = Go(name, parent, x, y, width, height);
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
        GameObject go = Go(name, parent, x, y, 60f, 30f);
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
