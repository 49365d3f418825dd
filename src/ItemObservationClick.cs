/*
 * A clickable 3D observation item: hover passes to the base interactable, and a click runs the
 * base click, reports Id and the inherited m_commentaryId through onPress, then switches the
 * pointer to its Hand entry.
 */
using System;

public class ItemObservationClick : Puzzle3DModelInteractuable, IFakeClick
{
    public Action<string, string> onPress;
    public string Id;

    void OnDestroy()
    {
        onPress = null;
    }

    public override void OnMouseClick(MouseData data = null)
    {
        base.OnMouseClick();
        onPress?.Invoke(Id, m_commentaryId);
        GameplayMenuFakeCursor.Instance.SetSprite("Hand");
    }
    public override void MouseEnter(MouseData data = null)
    {
        base.MouseEnter();
    }
    public override void MouseExit(MouseData data = null)
    {
        base.MouseExit();
    }
}
