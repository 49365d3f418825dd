/*
 * Sends the game a lantern packet when FlowInput receives flow. The packet carries the operation
 * chosen in type and the boolean valueToSet. FlowOutputOnReady then fires without waiting for any
 * reply.
 */
using UnityEngine;
using XNode;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;

namespace FlowDirector.Nodes.Gameplay.Player
{
    [NodeTint("#ffa3ad")]
    public class ObtainLanternNode : FD_BaseNode
    {
        public PlayerMovementManager.LanternPacket.OperationName type;
        public bool valueToSet = false;

        //Port
        [Node.Input] public FlowPort FlowInput;

        [Node.Output(connectionType = ConnectionType.Multiple)]
        public FlowPort FlowOutputOnReady;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            // The packet is built before the port name is checked, so it is created for any
            // incoming port but sent only for FlowInput.
            PlayerMovementManager.LanternPacket p = new PlayerMovementManager.LanternPacket();
            p.value = valueToSet;
            p.type = this.type;

            switch (nodePortName)
            {
                case "FlowInput":
                    {
                        SendEventToGame(p);
                        SendEventToNodePort("FlowOutputOnReady");
                        break;
                    }
            }
        }
    }
}
