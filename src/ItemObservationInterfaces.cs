/*
 * IItemObservable sets up a GUI item with a string-taking callback. The internal
 * IItemObsExtraBehaviour adds a setup step that also receives the ItemObservationBase.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public interface IItemObservable
{
    void SetupItem(TS.Items.CollectableGuiItem itemCollectable, Action<string> showLetterOrCommentAction);
}

internal interface IItemObsExtraBehaviour
{
    void InitialSetup(ItemObservationBase itemObsBase, TS.Items.CollectableGuiItem itemCollectable);
}
