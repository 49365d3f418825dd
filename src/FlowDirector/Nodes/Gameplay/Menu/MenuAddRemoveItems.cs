/*
 * Flow node that asks the game menu manager to add or remove an item, one unit at a time.
 * FlowRemoveItem takes the clicked item's itemGUID from ClickMenuMouseData and sends a remove
 * request. FlowAddItem reads a string uid from worldItemUID and sends an add request. When the
 * game sends back an AddRemoveItem packet, OnAddRemoveReady fires. The flow stops silently after a
 * logged error if a required input is missing.
 */
using XNode;
using UnityEngine;
using FlowDirector.Nodes.Internal;
using FlowDirector.Data;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [NodeTint("#a1cbff")]
    public class MenuAddRemoveItems : FD_BaseNode
    {
        #region Ports

        /// <summary> Port that triggers whenever it receives a flow data event. Data received is executed and the flow continues </summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort FlowRemoveItem;
        /// <summary>
        /// Supplies the item to remove. Only its itemGUID is used.
        /// </summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public MenuMouseData ClickMenuMouseData;

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort FlowAddItem;
        public string ItemID;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue worldItemUID;
        public string ItemSceneID;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnAddRemoveReady;

        #endregion // Port

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (nodePortName == nameof(FlowRemoveItem))
            {
                Debug.Log("get");
                var remData = GetInputValue<MenuMouseData>(nameof(ClickMenuMouseData));
                // With no click data, the error is logged, no request is sent and the flow stops.
                if (remData == null)
                {
                    Debug.LogError("menu mouse data empty");
                    return;
                }
                GameplayMenuManager.AddRemoveItem packet = new GameplayMenuManager.AddRemoveItem();
                packet.AddItem = false;
                // Each request moves exactly one unit.
                packet.itemAmmount = 1;
                packet.itemSavedUID = remData.itemGUID;               
                SendEventToGame(packet);
                // Returning here keeps one event from reaching the add branch.
                return;
            }

            if (nodePortName == nameof(FlowAddItem))
            {
                var uidData = GetInputValue<DataValue>(nameof(worldItemUID)) ;

                // The first guard covers an unconnected or null input. The second covers an empty
                // uid string.
                if (uidData == null)
                {
                    Debug.LogError("null data");
                    return;
                }

                var uid = uidData.Get<string>();

                if (string.IsNullOrEmpty(uid))
                {
                    Debug.LogError("null uid");
                    return;
                }

                // Same packet shape as the remove case, but with AddItem set to true and the uid
                // read from worldItemUID.
                GameplayMenuManager.AddRemoveItem packet = new GameplayMenuManager.AddRemoveItem();
                packet.AddItem = true;
                packet.itemAmmount = 1;
                packet.itemSavedUID = uid;
                SendEventToGame(packet);
                return;
            }

        }

        /// <summary>
        /// Any AddRemoveItem packet triggers OnAddRemoveReady, whether it was an add or a remove.
        /// Other objects from the game are ignored.
        /// </summary>
        public override void EventReceivedFromGame(object o)
        {
            if (!(o is GameplayMenuManager.AddRemoveItem packet))
            {
                return;
            }
            if (!packet.AddItem)
            {
                SendEventToNodePort(nameof(OnAddRemoveReady));
                return;
            }
            if (packet.AddItem)
            {
                SendEventToNodePort(nameof(OnAddRemoveReady));
                return;
            }
        }

        protected override void Init()
        {
            base.Init();
        }
    }
}
