/*
 * Compares stored item data on a flow pulse and branches to TrueFlow or FalseFlow. A checkDataFlow
 * pulse looks up the item by the UID on itemUID, reads the string saved at dataSlot, and tests it
 * against stringToCompare. A pulse named TriggeringEvent instead compares two DataValue inputs
 * read by the names FirstData and SecondData, first by type and then by value. A failed lookup on
 * the first path ends the pulse with no output, while a missing input on the second goes to
 * FalseFlow.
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
    public class ItemDataComparer : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort checkDataFlow;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue itemUID;
        /// <summary>
        /// Index passed to GetObsDataOnIndex to pick the saved string.
        /// </summary>
        public int dataSlot = 0;
        public string stringToCompare;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort TrueFlow;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort FalseFlow;

        protected override void Init()
        {
            base.Init();
        }
        public override object GetValue(NodePort port)
        {
            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (nodePortName == nameof(checkDataFlow))
            {
                DataValue uid = GetInputValue<DataValue>(nameof(itemUID));
                // A missing or empty UID returns quietly, so no branch fires and the flow stops
                // here.
                if (uid == null) return;

                string uidString = uid.Get<string>();
                if (string.IsNullOrEmpty(uidString)) return;

                var packet = new UserDataManager.ItemOperation();
                packet.read = true;
                packet.itemUID = uidString;
                UserDataManager.ItemOperation gamePacket = SendQueryToGame(packet) as UserDataManager.ItemOperation;
                if (gamePacket == null) return;
                // A failed query, or an item with no save data, also stops without firing a
                // branch.
                if (gamePacket?.collectableSaveData == null) return;

                string dataString = gamePacket.collectableSaveData.GetObsDataOnIndex(dataSlot);
                // An empty slot goes to FalseFlow without comparing, so a stringToCompare of ""
                // can never produce TrueFlow on this path.
                if (string.IsNullOrEmpty(dataString))
                {
                    SendEventToNodePort(nameof(FalseFlow));
                    return;
                }

                Debug.Log(dataString);
                // Ordinal, case-sensitive equality: "Open" against "open" goes to FalseFlow.
                if (dataString == stringToCompare)
                {
                    SendEventToNodePort(nameof(TrueFlow));
                }
                else
                {
                    SendEventToNodePort(nameof(FalseFlow));
                }
            }
            else if (nodePortName == "TriggeringEvent")
            {
                var firstData = GetInputValue<DataValue>("FirstData");
                var secondData = GetInputValue<DataValue>("SecondData");

                // If either input is missing, the pulse goes to FalseFlow.
                if (firstData == null || secondData == null)
                {
                    SendEventToNodePort(nameof(FalseFlow));
                }
                else
                {
                    // Types must match before any value is compared; INT 1 against FLOAT 1.0 goes
                    // to FalseFlow with no conversion.
                    var sameType = firstData.type == secondData.type;
                    bool equals = false;
                    if (sameType)
                    {
                        // Types not listed here leave equals false, which leads to FalseFlow.
                        switch (firstData.type)
                        {
                            case DataType.INT:
                                equals = firstData.Get<int>() == secondData.Get<int>();
                                break;
                            case DataType.BOOL:
                                equals = firstData.Get<bool>() == secondData.Get<bool>();
                                break;
                            case DataType.FLOAT:
                                // Float values are compared exactly, with no tolerance.
                                equals = firstData.Get<float>() == secondData.Get<float>();
                                break;
                            case DataType.STRING:
                                Debug.Log($"datacomparer: {firstData.Get<string>()} - {secondData.Get<string>()}");
                                equals = string.Equals(firstData.Get<string>(), secondData.Get<string>());
                                break;
                        }

                        if (equals)
                        {
                            SendEventToNodePort(nameof(TrueFlow));
                        }
                        else
                        {
                            SendEventToNodePort(nameof(FalseFlow));
                        }
                    }
                    else
                    {
                        SendEventToNodePort(nameof(FalseFlow));
                    }
                }
            }
        }
    }
}
