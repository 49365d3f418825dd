/*
 * A serializable snapshot of the item under the cursor: its ID, save GUID and ItemObsData, copied
 * from a MouseData when constructed.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using System;
using TS;
using TS.Items;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [Serializable]
    public class MenuMouseData
    {
        public string itemID;
        public string itemGUID;
        public string ItemObsData;
        public MenuMouseData(MouseData data)
        {
            // With null data every field stays null and only a log is written. Any null link
            // deeper in the chain also leaves its field null through the ?. operators.
            if (data != null)
            {
                CollectableBase collectable = data?.itemSelected?.GetBaseItem();
                itemID = collectable?.interactableID;
                itemGUID = data?.itemSelected?.GetSaveData()?.CollectableGUID;
                ItemObsData = data?.itemSelected?.GetSaveData()?.ItemObsData;
            }
            else
            {
                Debug.Log("emptyData");
            }
        }
    }
}
