/*
 * Flow node for a collider check on its connected actor. Any input flow is sent to the actor as a
 * packet with the port name and this node's uid. A reply with the same uid fires the output port
 * named in the reply.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
{
    [NodeTint("#000000")]
    public class CheckForColliderNode : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort ActorSelected;

        /// <summary>
        /// These are the names a reply's portName must match for SendEventToNodePort to reach them.
        /// </summary>
        [Output] public FlowPort OnStay;
        [Output] public FlowPort OnExit;

        protected override void Init()
        {
            base.Init();
        }

        public class Packet
        {
            public string nodeID;
            public string portName;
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
            base.OnExternalActorEvent(actorId, o);
            Packet packetTest = o as Packet;
            // Logs every external event, including ones meant for other nodes and non-Packet
            // objects, whose id logs as empty through the null-conditional.
            Debug.Log("------------------exit event received for node animator " + packetTest?.nodeID);
            Debug.Log("Sender|uid: " + uid);
            Debug.Log("Sender|string comp: " + string.Equals(uid, packetTest?.nodeID));
            if (o is Packet packet)
            {
                if (string.Equals(uid, packet.nodeID))
                {
                    Debug.Log(packet.portName);
                    SendEventToNodePort(packet.portName);
                }  
            }
        }
    }
}
