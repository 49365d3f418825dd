/*
 * Applies an action prompt sprite to either a UI Image or a SpriteRenderer on the same object,
 * chosen by isUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapSpriteControls : MonoBehaviour
{
    public HintableMarks.Actions action;
    public bool isUI;
    public Sprite Joystick;
    public Sprite SwitchJoystick;
    public Sprite Mouse;
    private SpriteRenderer rend;
    private Image image;

    public HintableMarks.Actions GetAction()
    {
        return action;
    }

    public void SetAction(Sprite actionInSprite)
    {
        // Components are fetched on first use and cached; only the one matching isUI is looked up.
        if (isUI && image == null)
        {
            image = gameObject.GetComponent<Image>();
        }
        if (isUI == false && rend == null)
        {
            rend = gameObject.GetComponent<SpriteRenderer>();
        }

        if (isUI)
        {
            image.sprite = actionInSprite;
            return;
        }
        
        rend.sprite = actionInSprite;
    }
}
