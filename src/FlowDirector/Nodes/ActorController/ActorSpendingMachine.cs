/*
 * Flow node that starts the spending machine puzzle on its connected actor and routes the result
 * back into the graph. A flow into OnPuzzleStart sends a packet carrying this node's uid to the
 * actor. The actor's reply, matched on that uid, fires OnSpendingMachineCompleted when completed
 * is true and OnSequenceFailed otherwise.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{
    [NodeTint("#000000")]
    public class ActorSpendingMachine : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort SpendingMachine;

        [Input] public FlowPort OnPuzzleStart;
        [Output] public FlowPort OnSpendingMachineCompleted;
        [Output] public FlowPort OnSequenceFailed;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Packet packet = new Packet();


            ActorPort spendingMachineActor = GetInputValue<ActorPort>("SpendingMachine", null);
            // The actor check comes before the port check, so any input without a connected actor
            // only logs a warning.
            if (spendingMachineActor == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }

            if (string.Equals(nodePortName, "OnPuzzleStart"))
            {
                Debug.Log("sending combination to spending machine actor");
                packet.nodeID = uid;
                SendEventToExternalActor(spendingMachineActor.actorID, packet);
            }
        }

        /// <summary>
        /// Used both ways: the node fills nodeID, and the actor sends back a new packet with the
        /// same nodeID plus completed.
        /// </summary>
        public class Packet
        {
            public string nodeID;
            public bool completed;
        }
        
        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);
            Packet packetTest = o as Packet;

            if (o is Packet packet)
            {
                Debug.Log("Node| receiving packet from padlock actor string comp: " + string.Equals(uid, packetTest.nodeID));
                // Replies meant for other instances of this node carry a different uid and are
                // ignored.
                if (string.Equals(uid, packet.nodeID))
                {
                    if (packet.completed)
                    {
                        SendEventToNodePort("OnSpendingMachineCompleted");
                    }
                    else
                    {
                        Debug.Log("sequence failed");
                        SendEventToNodePort("OnSequenceFailed");
                    }
                } 
            }


        }
    }
}
