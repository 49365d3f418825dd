/*
 * Implements IFakeClick with empty handlers, so clicks, enters and exits on it do nothing.
 */
using UnityEngine;

public class FakeCursorCapturer : MonoBehaviour, IFakeClick
{
    public void OnMouseClick(MouseData data)
    {
    }

    public void MouseEnter(MouseData data)
    {
    }

    public void MouseExit(MouseData data)
    {
    }
}
