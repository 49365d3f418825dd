/*
 * Puzzle items are set up with an id, opaque data and callbacks, and can return their data.
 */
using System;
using UnityEngine;

public interface IItemPuzzle
{
    void SetupItem(string itemId, object itemData, Action<string> onPuzzleReady, Action<string, string, int> showCommentary);
    object GetItemData();
}
