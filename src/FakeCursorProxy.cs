/*
 * Passes fake-cursor click, enter and exit calls on to public delegates, so other scripts can
 * react to this object without subclassing it. A call with no subscriber does nothing.
 */
using UnityEngine;
using System;

public class FakeCursorProxy : MonoBehaviour, IFakeClick
{
    public Action<MouseData> OnMouseClickEvent;
    public Action<MouseData> OnMouseEnterEvent;
    public Action<MouseData> OnMouseExitEvent;
    
    public void OnMouseClick(MouseData data = null)
    {
        OnMouseClickEvent?.Invoke(data);
    }

    public void MouseEnter(MouseData data = null)
    {
        OnMouseEnterEvent?.Invoke(data);
    }

    public void MouseExit(MouseData data = null)
    {
        OnMouseExitEvent?.Invoke(data);
    }
}
