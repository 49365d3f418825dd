using System.Collections.Generic;
using UnityEngine;
using XNode;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;

namespace FlowDirector.Nodes.ActorController
{

    /// <summary>
    /// Node that sends a Packet to the selected actor's C# script and fires OnAnimationFinished
    /// when a Packet with this node's uid comes back.
    /// </summary>
    [NodeTint("#000000")]
    public class GenericCustomPuzzleNode : FD_BaseNode
    {
        #region
        //Custom made class, created to send specific data between an Actor (from C# script) and a FlowNode.
        public class Packet
        {
            /// <summary>
            /// The actor has to return this ID unchanged so that the reply reaches the node that
            /// sent the request.
            /// </summary>
            public string nodeID;
            public List<string> data;
            public List<string> inputEvents;
            public List<string> outputEvents;
        }

        #endregion // Ports

        public bool PauseInputs = true;

        #region Ports
        /// <summary> Actor selected. Any input values sent to parent actor will be returned back to this
        /// port if the messages are sent from the C# ActorController Script</summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public ActorPort ActorSelected;

        /// <summary> Port that triggers whenever it receives a flow data event. Data received is executed and the flow continues </summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort FlowChangeState;

        /// <summary>Any type of data that need to reach the another part of the node</summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue ExtraData;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnAnimationFinished;
        #endregion // Ports

        protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Without an actor connected no packet is sent, so OnAnimationFinished can never fire for
        /// that request.
        /// </summary>
        protected override void EventOnPortReceived(string nodePortName)
        {
            var p = new Packet();
            var actorPort = GetInputValue<ActorPort>(nameof(ActorSelected));

            if (actorPort == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                // warning message sent to the user explaining the actor port is missing
                return;
            }
            switch (nodePortName)
            {
                // Match a unique string value if several input flow ports exist in this node
                case string s when nodePortName == "FlowChangeState":
                    // The reply is matched on this uid, so each node instance only answers to its
                    // own requests.
                    p.nodeID = uid;
                    // ExtraData is read but not put into the packet.
                    var data = GetInputValue<DataValue>(nameof(ExtraData));
                    SendEventToExternalActor(actorPort.actorID, p);
                    break;
            }
        }

        /// <summary>
        /// The base handler runs first, then replies are filtered by packet type and node ID;
        /// everything else is ignored.
        /// </summary>
        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);

            if (o is Packet packet && string.Equals(uid, packet.nodeID))
            {
                SendEventToNodePort("OnAnimationFinished");
            }
        }

    }
}
