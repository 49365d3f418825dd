/*
 * Opens Url with the platform's default handler when obsClick reports a pointer click. Awake
 * assigns this handler to the button's callback, replacing any handler set before.
 */
using UnityEngine;

public class UrlOpener : MonoBehaviour
{
    public string Url;
    public MenuImageButtonBehaviour obsClick;

    public void Awake()
    {
        obsClick.ButtonBehaviourEvent = (MenuImageButtonBehaviour.ButtonBehaviour behaviour) =>
        {
            if (behaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick)
            {
                Open();
            }
        };
    }

    public void Open()
    {

        Application.OpenURL(Url);
    }
}
