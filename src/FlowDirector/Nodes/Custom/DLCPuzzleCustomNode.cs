/*
 * Flow-graph node that passes the puzzle's flow inputs to a scene actor and passes its completion
 * back into the graph. Each received input port becomes a Packet tagged with the port name and
 * this node's uid. That packet is sent to the actor given by ActorSelected. Packets coming back
 * from actors are matched on uid and fired on the port they name, such as OnCompleted.
 */
using FlowDirector.Ports;
using XNode;

namespace FlowDirector.Nodes.Custom
{
	[Node.NodeTint("#000000")]
	public class DLCPuzzleCustomNode : Internal.FD_BaseNode
	{
		[Input(connectionType = ConnectionType.Multiple)] public ActorPort ActorSelected;
		[Input(connectionType = ConnectionType.Multiple)] public FlowPort Setup;
        [Input(connectionType = ConnectionType.Multiple)] public FlowPort Ring1;
        [Input(connectionType = ConnectionType.Multiple)] public FlowPort Ring2;
        [Input(connectionType = ConnectionType.Multiple)] public FlowPort Ring3;
        [Input(connectionType = ConnectionType.Multiple)] public FlowPort Ring4;

		[Output(connectionType = ConnectionType.Multiple)] public FlowPort OnCompleted;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
			var p = new Packet();

            ActorPort actorPort = GetInputValue<ActorPort>("ActorSelected");

            p.portName = nodePortName;
            p.nodeID = uid;

            // With no actor selection connected, the packet is dropped and a warning is logged.
            if (actorPort == null)
            {
                UnityEngine.Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }

            SendEventToExternalActor(actorPort.actorID, p);

		}

        public override void OnExternalActorEvent(string actorId, object o)
        {
			var p = o as Packet;
            // Packets whose nodeID is not this node's uid are ignored, so replies from a shared
            // actor reach only the node that sent them.
            if (p != null && string.Equals(uid, p.nodeID))
            {
				
                SendEventToNodePort(p.portName);
            }
		}

        /// <summary>
        /// Carries the data between node and actor; the puzzle actor copies data into its reply and
        /// sets portName to the output to fire.
        /// </summary>
        public class Packet
        {
            public string nodeID;
            public string portName;
            public string data;
            public bool boolData;
        }
    }

}
