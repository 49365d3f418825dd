/*
 * Requests a save from the game on a TriggerFlow pulse and reports the result on one of two
 * outputs. The request goes out as a PacketSaveData through SendEventToGame. The game's reply
 * arrives in EventReceivedFromGame, where saveError selects OnSaveFailed and otherwise OnSaveReady
 * fires.
 */
using FlowDirector.Nodes.Internal;
using Newtonsoft.Json.Linq;
using TS;
using UnityEngine;
using UnityEngine.Events;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Save
{

    public class SaveGame : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort TriggerFlow;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnSaveReady;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnSaveFailed;

        protected override void Init()
        {
            base.Init();
        }
        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case nameof(TriggerFlow):
                    var packet = new UserDataManager.PacketSaveData();
                    SendEventToGame(packet);
                    break;
                default:
                    return;
            }
        }

        public override void EventReceivedFromGame(object o)
        {
            var packetData = o as UserDataManager.PacketSaveData;
            // Replies of any other type are ignored, so neither output fires.
            if (packetData != null)
            {
                if (packetData.saveError)
                {
                    SendEventToNodePort(nameof(OnSaveFailed));
                    // Returning here keeps a failed save from also firing OnSaveReady.
                    return;
                }
                SendEventToNodePort(nameof(OnSaveReady));
            }
        }
    }
}
