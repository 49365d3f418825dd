/*
 * Answers whether an item is held by querying the game synchronously each time IsOnInventory is
 * read. The ID comes from itemNameID when that input is connected, else from the itemName field.
 * The answer is true only when the reply carries collectableSaveData.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using TS;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Items
{
    [NodeTint("#ff9ee2")]
    public class IsItemOnInventory : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue itemNameID;
        public string itemName;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public DataValue IsOnInventory;

        protected override void Init()
        {
            base.Init();
        }
        public override object GetValue(NodePort port)
        {           
            if (string.Equals(nameof(IsOnInventory), port.fieldName))
            {
                DataValue collectableID = GetInputValue<DataValue>(nameof(itemNameID));
                string id = null;
                // A connected input wins even when its string is empty or null; itemName is then
                // not used as a fallback.
                if (collectableID != null)
                {
                    id = collectableID.Get<string>();
                }
                else
                {
                    id = itemName;
                }

                var packet = new UserDataManager.ItemOperation();
                packet.read = true;
                packet.itemNameID = id;
                UserDataManager.ItemOperation gamePacket = SendQueryToGame(packet) as UserDataManager.ItemOperation;
                // A missing reply, or one of another type (the as cast gives null), counts as not
                // held.
                if(gamePacket == null) return new DataValue(false);
                if (gamePacket.collectableSaveData != null)
                {
                    return new DataValue(true);
                }
            }

            // Also the answer for a reply without save data.
            return new DataValue(false);
        }
    }
}
