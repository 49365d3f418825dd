/*
 * Relays every input pulse of this node to the chosen actor and turns the actor's replies into
 * output pulses. The outgoing Packet carries the name of the port that fired and this node's uid.
 * When VarValue is connected, it also carries that value as a bool. The actor answers with a
 * Packet whose portName names an output such as OnCompleted or OpenDoors, and the node fires that
 * port.
 */
using FlowDirector.Data;
using UnityEngine;
using FlowDirector.Ports;
using XNode;

namespace FlowDirector.Nodes.Custom
{
    [Node.NodeTint("#000000")]
    public class OperatingRoomCustomNode : Internal.FD_BaseNode
    {
        [Input] public ActorPort ActorSelected;
        [Input] public FlowPort Setup;
        [Input] public FlowPort AlreadyCompleted;
        [Input] public FlowPort Interruptor;
        [Input] public DataValue VarValue;
        [Output(connectionType = ConnectionType.Multiple)] public FlowPort OnCompleted;
        [Output(connectionType = ConnectionType.Multiple)] public FlowPort OnSlasherResurrected;
        [Output(connectionType = ConnectionType.Multiple)] public FlowPort CloseDoors;
        [Output(connectionType = ConnectionType.Multiple)] public FlowPort OpenDoors;
        
        // Packets
        public class Packet
        {
            public string nodeID;
            public string portName;
            public string data;
            /// <summary>
            /// The actor reads this only for the Interruptor port, where it sets the light state
            /// that blocks lap counting.
            /// </summary>
            public bool boolData;
        }

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Packet returnPacket = new Packet();
            ActorPort port = GetInputValue<ActorPort>("ActorSelected");
            returnPacket.portName = nodePortName;
            returnPacket.nodeID = uid;
            var varInput = GetInputValue<DataValue>("VarValue");
            // Read before the actor check, so an unconnected VarValue simply leaves boolData
            // false.
            if (varInput != null)
            {
                returnPacket.boolData = varInput.Get<bool>();
            }
            if (port == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }
            
            SendEventToExternalActor(port.actorID, returnPacket);
            
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            Packet p = o as Packet;
            // Only packets stamped with this node's uid are accepted, and the reply's portName is
            // used unchanged as the output port name.
            if (o is Packet && string.Equals(uid, p.nodeID))
            {
                SendEventToNodePort(p.portName);
            }
        }
    }
}
