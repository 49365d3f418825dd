/*
 * Writes a string into one slot of an item's saved data on a SetDataFlow pulse. It reads the item
 * UID and the value from their inputs and fetches the item's save data with a synchronous game
 * query. It then calls SetObsDataOnIndex on the returned save data and fires OnDataSet. A missing
 * input, an empty string or a failed lookup ends the pulse with no output.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using TS;
using TS.Items;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Items
{
    [NodeTint("#ff9ee2")]
    public class ItemDataSet : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue itemUID;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue dataToSet;
        public int dataSlot = 0;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort SetDataFlow;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnDataSet;

        protected override void Init()
        {
            base.Init();
        }
        protected override void EventOnPortReceived(string nodePortName)
        {
            if(nodePortName == nameof(SetDataFlow))
            {
                DataValue uid = GetInputValue<DataValue>(nameof(itemUID));
                if (uid == null) return;

                string uidString = uid.Get<string>();
                if (string.IsNullOrEmpty(uidString)) return;

                DataValue dataToSet = GetInputValue<DataValue>(nameof(dataToSet));
                if (dataToSet == null) return;

                string dataString = dataToSet.Get<string>();
                // An empty value is refused, so this node cannot set a slot to "".
                if (string.IsNullOrEmpty(dataString)) return;

                var packet = new UserDataManager.ItemOperation();
                packet.read = true;
                packet.itemUID = uidString;
                UserDataManager.ItemOperation gamePacket = SendQueryToGame(packet) as UserDataManager.ItemOperation;
                if (gamePacket == null) return;
                if (gamePacket?.collectableSaveData == null) return;

                // OnDataSet fires only after this write; no other path reaches it.
                gamePacket.collectableSaveData.SetObsDataOnIndex(dataSlot, dataString);
                SendEventToNodePort(nameof(OnDataSet));
            }
        }
    }
}
