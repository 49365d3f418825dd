// Stand-in for the Windows call that puts the system cursor at a point of the game window: the mouse the host feeds moves there.
using UnityEngine;

public static class Win32
{
    // The point is given in fractions of the window (0..1, from the bottom-left corner as Unity's
    // screen coordinates run); the mouse is there from the coming frame.
    public static void SetCursorOnWindowPos(Vector2 position)
    {
        EngineHost.SetMousePosition(new Vector3(position.x * Screen.width, position.y * Screen.height, 0f));
    }
}
