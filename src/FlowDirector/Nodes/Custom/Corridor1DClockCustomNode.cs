/*
 * A graph node that connects the clock puzzle actor to the flow graph. An event on an input port
 * is sent to the selected actor as a packet with the port name and this node's uid. The actor
 * replies with OnCorrect, OnMissed or OnCompleted, and a reply carrying this uid fires the output
 * port of that name.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;
using FlowDirector;

namespace FlowDirector.Nodes.Custom
{
    [Node.NodeTint("#000000")]
    public class Corridor1DClockCustomNode : FD_BaseNode
    {
	    [Node.Input(ShowBackingValue.Unconnected)]
        public ActorPort ActorSelected;
        [Node.Input(ShowBackingValue.Unconnected)]
        public FlowPort Setup;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnCompleted;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnCorrect;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnMissed;

        protected override void Init()
        {
            base.Init();
        }
        protected override void EventOnPortReceived(string nodePortName)
        {
            // The data field is not set here, so the actor copies its default value into its
            // replies.
            var myPacket = new Packet();
		    var actorPort = this.GetInputValue<ActorPort>("ActorSelected");
            myPacket.portName = nodePortName;
            myPacket.nodeID = uid;
            // Without an actor selection node, this only logs a warning.
            if(actorPort == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }
            SendEventToExternalActor(actorPort.actorID , myPacket);
        }
        public override void OnExternalActorEvent(string actorId, object o)
        {
		    var myObject = o as Packet;
            // Replies meant for other nodes are ignored, so several clock nodes can coexist in one
            // graph.
            if(myObject != null &&  string.Equals(uid, myObject.nodeID)) 
		    {
		        SendEventToNodePort(myObject.portName);
            }
        }
        /// <summary>
        /// The field names are shared with the actor, which copies nodeID, portName and data into
        /// its own reply.
        /// </summary>
        public class Packet
        {	
            public string nodeID;
            public string portName;
            public string data;
            public Packet(){}	
        }	
    }
}
