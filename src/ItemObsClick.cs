/*
 * Forwards clicks and hovers on an item observation element to the callbacks given in Setup,
 * tagged with its uid. It also sets the fake cursor to magnify, or back to hand on exit. Until
 * Setup runs the element is disabled, so clicks and hover callbacks are ignored.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

public class ItemObsClick : MonoBehaviour, IFakeClick
{
    System.Action<string> PointerPressUPModelEvent;
    System.Action<string, bool> PointerOverModelEvent;
    
    string m_uid;
    protected bool m_onHover = false;
    protected bool m_isEnabled = false;

    GameplayMenuFakeCursor.PointerType pointerType = GameplayMenuFakeCursor.PointerType.Magnify;

    public void Setup(string uid, System.Action<string> ClickUpAction, System.Action<string,bool> HoverAction = null)
    {
        m_uid = uid;
        m_isEnabled = true;

        PointerPressUPModelEvent = ClickUpAction;
        PointerOverModelEvent = HoverAction;
    }
    
    public void OnMouseClick(MouseData data)
    {
        if (m_isEnabled == true)
        {
            PointerPressUPModelEvent?.Invoke(m_uid);
            GameplayMenuFakeCursor.Instance.SetCursorType(pointerType);
        }
    }

    public void MouseEnter(MouseData data)
    {
        // Hover state is tracked even while the element is disabled; only the callback and the
        // cursor change depend on m_isEnabled.
        m_onHover = true;

        if (m_isEnabled == true)
        {
            PointerOverModelEvent?.Invoke(m_uid,m_onHover);
            GameplayMenuFakeCursor.Instance.SetCursorType(pointerType);
        }
    }

    public void MouseExit(MouseData data)
    {
        m_onHover = false;

        if (m_isEnabled == true)
        {
            PointerOverModelEvent?.Invoke(m_uid,m_onHover);
            // Leaving resets the cursor to Hand, not to whatever type it had before.
            GameplayMenuFakeCursor.Instance.SetCursorType(GameplayMenuFakeCursor.PointerType.Hand);
        }
    }

    public void EnableRootObject(bool set)
    {
        gameObject.SetActive(set);
    }
}
