/*
 * Item-use state from GameplayMenuFakeCursor.CreateMouseData, handed to the hovered element on
 * release.
 */
using UnityEngine;
using TS.Items;

public class MouseData
{
    public bool isGrabbingItem;
    public string grabbedItemID;
    public bool usingItemClick;
    public CollectableGuiItem itemSelected;


}
