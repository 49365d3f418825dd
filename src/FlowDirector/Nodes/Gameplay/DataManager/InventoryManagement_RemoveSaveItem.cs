/*
 * A graph node that turns a flow on one of its two input ports into an inventory Packet sent to
 * the game. It fires OnInventoryOperationReady when a Packet comes back as an external actor
 * event.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using Sirenix.OdinInspector;
using TS.Items;
using UnityEngine;
using XNode;


namespace FlowDirector.Nodes.Gameplay.DataManager
{
    [Node.NodeTint("#a1cbff")]
    public class InventoryManagement_RemoveSaveItem : FD_BaseNode
    {
        /// <summary>
        /// One type serves both as the request sent to the game and as the reply; the reply's
        /// fields are not read.
        /// </summary>
        public class Packet
        {
            public EventType eventTriggered;
            public string itemID;
            public string itemGUID;
            public bool status;
            public CollectableSaveData savedData;
            public int ammoutToRemove;
            public int ammoutToAdd;
            public enum EventType
            {
                None,
                AddItemToInventory,
                RemoveItemFromInventory,
                Error
            }
        }

        /// <summary>
        /// Optional string value that overrides the Item field when adding.
        /// </summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue ItemString;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort SaveItemOnInventory;

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue ItemGUIDToRemove;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort RemoveItemOnInventory;

        [Output(backingValue: ShowBackingValue.Never, connectionType: ConnectionType.Multiple)] public FlowPort OnInventoryOperationReady;

        public string Item;
        

        #region Init

        protected override void Init()
        {
            base.Init();
        }
        #endregion

        #region FlowEvents

        /// <summary>
        /// The port names are matched as strings against the flow input field names, so renaming a
        /// field requires changing its case label here.
        /// </summary>
        protected override void EventOnPortReceived(string nodePortName)
        {
            var pk = new Packet();
            switch (nodePortName)
            {
                // Item is the default id. A connected value of type STRING replaces it, and other
                // types are ignored. For example, Item "key" with input "coin" sends itemID
                // "coin".
                case "SaveItemOnInventory":
                    var itemString = GetInputValue<DataValue>("ItemString", new DataValue());
                    pk.itemID = Item;
                    pk.eventTriggered = Packet.EventType.AddItemToInventory;
                    if (itemString != null && itemString.type == DataType.STRING)
                    {
                        pk.itemID = itemString.Get<string>();
                    }

                    SendEventToGame(pk);
                    break;
                case "RemoveItemOnInventory":
                    // When the value is null or not a string, itemGUID stays null. The removal
                    // amount is fixed at 1.
                    var itemGUID = GetInputValue<DataValue>("ItemGUIDToRemove");

                    pk.eventTriggered = Packet.EventType.RemoveItemFromInventory;
                    pk.ammoutToRemove = 1;
                    if (itemGUID != null && itemGUID.type == DataType.STRING)
                    {
                        pk.itemGUID = itemGUID.Get<string>();
                    }
                    SendEventToGame(pk);
                    break;
            }
           

            
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            // Any Packet fires the output, whatever its eventTriggered or status.
            if (o is Packet pk)
            {
                SendEventToNodePort("OnInventoryOperationReady");
            }
        }
        #endregion
    }
}
