/*
 * Exposes one slot of an item's saved data in several forms, querying the game again on every
 * output read. The item UID comes from itemUID and the slot from dataSlot. A missing UID, no
 * reply, no save data or an empty slot gives null on every output. Otherwise the port name picks
 * how the slot string is returned.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using TS;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Items
{
    [NodeTint("#ff9ee2")]
    public class ItemDataExtractor : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue itemUID;
        public int dataSlot = 0;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public DataValue IntBool;
        public int compareInt;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public DataValue IntCompare;
        public string compareString;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public DataValue StringCompare;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public DataValue Value;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public DataValue RawData;

        protected override void Init()
        {
            base.Init();
        }
        public override object GetValue(NodePort port)
        {
            DataValue uid = GetInputValue<DataValue>(nameof(itemUID));
            // The lookup runs before the port is checked, so every output shares the same null
            // cases.
            if (uid == null) return null;

            string uidString = uid.Get<string>();
            if(string.IsNullOrEmpty(uidString)) return null;

            var packet = new UserDataManager.ItemOperation();
            packet.read = true;
            packet.itemUID = uidString;
            UserDataManager.ItemOperation gamePacket = SendQueryToGame(packet) as UserDataManager.ItemOperation;
            if (gamePacket == null) return null;
            if (gamePacket?.collectableSaveData == null) return null;

            string dataString = gamePacket.collectableSaveData.GetObsDataOnIndex(dataSlot);
            if (string.IsNullOrEmpty(dataString)) return null;

            Debug.Log("item uid: " + uidString);
            Debug.Log("data string: " + dataString);

            switch (port.fieldName)
            {
                case nameof(IntBool):
                    int actualBool = 0;
                    // Only integers no greater than 1 become bools. "0" gives false and "1" gives
                    // true; "2" or "yes" gives null; "-3" passes the test and gives true.
                    if (!int.TryParse(dataString,out actualBool) || actualBool > 1)
                    {
                        return null;
                    }
                    var val = new DataValue(false);
                    val.Set<bool>(actualBool != 0,false);
                    return val;
                case nameof(Value):
                    return new DataValue(dataString);
                case nameof(StringCompare):
                    // Ordinal equality with compareString, so "lit" against "Lit" gives false.
                    return new DataValue(dataString == compareString);
                case nameof(RawData):
                    return new DataValue(dataString);
            }

            // Any port name not matched above returns null.
            return null;
        }
    }
}
