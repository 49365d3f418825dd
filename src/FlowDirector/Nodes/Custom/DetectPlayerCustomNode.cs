/*
 * A graph node that asks the detect-player actor to watch for the player. An event on an input
 * port sends the selected actor a packet with the port name and this node's uid. The actor acts
 * only on packets whose portName is "Input". Its OnDetected reply, carrying this uid, fires the
 * output port of that name.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;
using FlowDirector;

namespace FlowDirector.Nodes.Custom
{
    [Node.NodeTint("#000000")]
    public class DetectPlayerCustomNode : FD_BaseNode
    {
	    [Node.Input(ShowBackingValue.Unconnected)]
        public ActorPort ActorSelected;
        [Node.Input(ShowBackingValue.Unconnected)]
        public FlowPort Input;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnDetected;

        protected override void Init()
        {
            base.Init();
        }
        protected override void EventOnPortReceived(string nodePortName)
        {
            var myPacket = new Packet();
		    var actorPort = this.GetInputValue<ActorPort>("ActorSelected");
            myPacket.portName = nodePortName;
            myPacket.nodeID = uid;
            if(actorPort == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }
            // The actor reads only portName and nodeID, and it copies data into its reply.
            SendEventToExternalActor(actorPort.actorID , myPacket);
        }
        public override void OnExternalActorEvent(string actorId, object o)
        {
		    var myObject = o as Packet;
            // The uid filter keeps replies from other detect-player nodes from firing this node's
            // output.
            if(myObject != null && string.Equals(uid, myObject.nodeID)) 
		    {
		        SendEventToNodePort(myObject.portName);
            }
        }
        public class Packet
        {	
            public string nodeID;
            public string portName;
            public string data;
            public Packet(){}	
        }	
    }
}
