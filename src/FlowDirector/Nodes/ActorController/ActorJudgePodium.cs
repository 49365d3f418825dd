/*
 * Graph node that forwards flow events to a judge podium actor and turns the actor's replies into
 * a combination output. Any incoming flow port builds a Packet tagged with this node's uid and
 * sends it to the actor on the Podium port. A reply with a matching nodeID stores the returned
 * combination as a string DataValue and fires OnCombinationChanged. Downstream nodes then read
 * that value through NewCombination.
 */
using System;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{
    [NodeTint("#000000")]
    public class ActorJudgePodium : FD_BaseNode
    {
        
        [Input] public ActorPort Podium;
        [Input] public FlowPort ActivatePodium;
        [Input] public FlowPort ReRollBarrels;
        [Input] public FlowPort ParchmentUpdated;
        [Input] public FlowDirector.Data.DataValue Combination;
        [Input] public FlowDirector.Data.DataValue ParchmentInSlot;

        [Output] public FlowDirector.Data.DataValue NewCombination;

        [Output] public FlowPort OnCombinationChanged;


        [NonSerialized]
        private DataValue newDataValue;

        protected override void EventOnPortReceived(string nodePortName)
        {
            var csData = new Packet();
            ActorPort actorPort = GetInputValue<ActorPort>("Podium");
            if (actorPort == null)
            {
                Debug.LogWarning(
                    $"Actor not added!, please make sure an actor selection node is attached");
                return;
            }

            // The actor copies this uid into its reply, which is how OnExternalActorEvent
            // recognises replies meant for this node.
            csData.nodeID = uid;
            if (string.Equals(nodePortName, "ActivatePodium"))
            {
                csData.activationSignal = true;
                // The combination is sent only with an activation. The actor uses it to place the
                // barrels on its first activation.
                if (GetInputValue<FlowDirector.Data.DataValue>("Combination") != null)
                {
                    csData.Combination = GetInputValue<FlowDirector.Data.DataValue>("Combination").Get<string>();
                }
                else
                {
                    Debug.LogWarning("No combination given");
                }
            }
            // ParchmentInSlot is read on every event, so a ParchmentUpdated event sends a packet
            // that only refreshes rollingAllowed. If the input is missing, rollingAllowed stays
            // false and barrel presses are ignored.
            if (GetInputValue<FlowDirector.Data.DataValue>("ParchmentInSlot") != null)
            {
                csData.rollingAllowed = GetInputValue<FlowDirector.Data.DataValue>("ParchmentInSlot").Get<bool>();

            }
            else
            {
                Debug.LogWarning("No parchment variable given");
            }
            if (string.Equals(nodePortName, "ReRollBarrels"))
            {
                csData.reRoll = true;
            }

            SendEventToExternalActor(actorPort.actorID, csData);

        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);
            var data = o as Packet;
            // Replies meant for other nodes driving actors are skipped by comparing nodeID with
            // uid.
            if (o is Packet packet && string.Equals(uid, data.nodeID))
            {
                newDataValue = new DataValue();
                newDataValue.type = DataType.STRING;
                newDataValue.Set(data.Combination);

                SendEventToNodePort("OnCombinationChanged");
            }
        }

        public override object GetValue(NodePort port)
        {
            if (string.Equals(port.fieldName, "NewCombination"))
            {
                // Returns null until the first reply arrives, and for any other port.
                return newDataValue;
            }

            return null;
        }

        public class Packet
        {
            public string nodeID;
            public string Combination;
            public bool reRoll;
            public bool rollingAllowed;
            public bool activationSignal;
        }
    }
}
