/*
 * Flow node that forwards Setup and Activate flows to its boss actor and turns the actor's reply
 * into flow. Each input is sent as a packet holding the port name and this node's uid. A reply
 * with the same uid fires the output port whose name the reply carries.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
{
    [NodeTint("#000000")]
    public class AtomicManBossCustomNode : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort ActorSelected;

        [Input] public FlowPort Setup;
        [Input] public FlowPort Activate;
        [Output] public FlowPort OnItemDrop;
        

        protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// The node fills only nodeID and portName; the actor's reply also copies data from the
        /// Setup packet.
        /// </summary>
        public class Packet
        {
            public string nodeID;
            public string portName;
            public string data;
            public bool boolData;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Packet packet = new Packet();

            ActorPort ActorPort = GetInputValue<ActorPort>("ActorSelected", null);

            packet.portName = nodePortName;
            packet.nodeID = uid;
            if (ActorPort == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }

            SendEventToExternalActor(ActorPort.actorID, packet);
            
        }
     
        public override void OnExternalActorEvent(string actorId, object o)
        {
            var packet = o as Packet;
            if (packet != null)
            {
                if (string.Equals(uid, packet.nodeID))
                {
                    // The reply's portName must name an output of this node, such as OnItemDrop.
                    SendEventToNodePort(packet.portName);
                }
            }
        }
    }
}
