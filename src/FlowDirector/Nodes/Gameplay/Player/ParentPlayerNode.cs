/*
 * Forwards Parent and Unparent pulses to the chosen actor, tagged with the triggering port name
 * and this node's uid. It then fires whichever port the actor names in its reply.
 * ParentPlayerActor answers with "On" plus the input name, which maps Parent to OnParent and
 * Unparent to OnUnparent.
 */
using FlowDirector.Ports;
using UnityEngine;

using XNode;

namespace FlowDirector.Nodes.Gameplay.Player
{
    [Node.NodeTint("#ffa3ad")]
    public class ParentPlayerNode : Internal.FD_BaseNode
    {
        [Input] public ActorPort ActorSelected;
        [Input] public FlowPort Parent;
        [Input] public FlowPort Unparent;
        [Output(connectionType = ConnectionType.Multiple)] public FlowPort OnParent;
        [Output(connectionType = ConnectionType.Multiple)] public FlowPort OnUnparent;
        // Packets
        public class Packet
        {
            public string nodeID;
            public string portName;
            public string data;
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
            // If no actor is connected, the pulse is dropped with a warning and no output fires.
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
            // Packets from other nodes that share the same actor are ignored by comparing nodeID
            // with uid.
            if (o is Packet && string.Equals(uid, p.nodeID))
            {
                SendEventToNodePort(p.portName);
            }
        }
    }
}
