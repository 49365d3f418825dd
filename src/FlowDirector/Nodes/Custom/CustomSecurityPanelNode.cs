/*
 * Flow graph node that forwards its input signals to the actor on its Actor port. Each packet is
 * named after the port it fired on and stamped with this node's uid. The node fires Completed when
 * a packet carrying the same uid comes back.
 */
using FlowDirector.Nodes.Custom;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
{
    [NodeTint("#000000")]
    public class CustomSecurityPanelNode : FD_BaseNode
    {
        [Input] 
        public Ports.ActorPort Actor;

        [Input] 
        public FlowPort Start;

        [Input] 
        public FlowPort Stop;

        [Output]
        public FlowPort Completed;
        
        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Ports.ActorPort actorPort = GetInputValue<Ports.ActorPort>("Actor", null);
            if (actorPort == null)
            {
                Debug.LogWarning("CustomSecurityPanelNode: no actor connected to the Actor input.");
                return;
            }
            CustomSecurityPanelPacket packet = new CustomSecurityPanelPacket();
            packet.nodeID = this.uid;
            // The port name becomes the packet name, which CustomSecurityPanelActor compares
            // against "Start".
            packet.name = nodePortName;
            SendEventToExternalActor(actorPort.actorID, packet);
        }
        
        public override void OnExternalActorEvent(string actorId, object o)
        {
            // Add your events to the Packet class
            CustomSecurityPanelPacket packet = o as CustomSecurityPanelPacket;

            if (packet != null)
            {
                // An exact id match is required, unlike CustomElevator, which also accepts packets
                // with no nodeID, so the actor must send back the id it was given.
                if (string.Equals(uid, packet.nodeID))
                {
                    SendEventToNodePort("Completed");
                }
            }
        }

        public class CustomSecurityPanelPacket
        {
            public string nodeID;
            public string name;
        }
    }
}
