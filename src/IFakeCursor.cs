/*
 * IFakeClick receives click, enter and exit events with optional MouseData. IFakeCursor exposes
 * emulated button state, position, a settable release callback, reset and pointer type.
 */
using UnityEngine;

internal interface IFakeClick
{
    void OnMouseClick(MouseData data = null);
    void MouseEnter(MouseData data = null);
    void MouseExit(MouseData data = null);
}

public interface IFakeCursor
{
    bool MouseClickLeftUp { get; }
    bool MouseClickLeftDown { get; }
    Vector3 MousePosition { get; }
    
    System.Action<Vector3> OnMouseLeftUp { get; set; }
    void Reset();
    void SetCursorType(GameplayMenuFakeCursor.PointerType pointerTypeToSet);
}
