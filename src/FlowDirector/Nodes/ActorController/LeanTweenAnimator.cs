/*
 * Asks the actor chosen on ActorSelected to run an animation, then waits for that actor to report
 * back. A pulse on FlowChangeState sends a Packet that carries this node's uid, an input flag and
 * optional string data. When the actor returns a Packet with the same uid, the node fires
 * OnAnimationFinished.
 */
using UnityEngine;

using XNode;

namespace FlowDirector.Nodes.ActorController
{
    [Node.NodeTint("#f2a455")]
    public class LeanTweenAnimator : Internal.FD_BaseNode
    {
        [Input] public Ports.ActorPort ActorSelected;
        [Input] public FlowPort FlowChangeState;
        [Input] public Data.DataValue ExtraData;

        [Output(connectionType = ConnectionType.Multiple)] public FlowPort OnAnimationFinished;

        // Packets
        public class Packet : INodePacket_SetDirectorInput
        {
            public string nodeID;
            /// <summary>
            /// Nullable, so the actor can tell "leave input alone" (null) from "disable input"
            /// (false). This node only ever sets false or leaves the flag null.
            /// </summary>
            public bool? enableInput;
            public string extraData = null;

            public bool? InputEnabled()
            {
                return enableInput;
            }
        }

        public interface INodePacket_SetDirectorInput
        {
            bool? InputEnabled();
        }

        public bool PauseInputs = true;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Packet returnPacket = new Packet();
            Ports.ActorPort port = GetInputValue<Ports.ActorPort>("ActorSelected");
            // Without a connected actor nothing is sent, so OnAnimationFinished never fires for
            // this pulse.
            if (port == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }

            switch (nodePortName)
            {
                case "FlowChangeState":
                    returnPacket.nodeID = uid;
                    if (PauseInputs) returnPacket.enableInput = false;
                    returnPacket.extraData = GetInputValue<Data.DataValue>("ExtraData")?.Get<string>();
                    SendEventToExternalActor(port.actorID, returnPacket);
                    break;
            }
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);
            Packet p = o as Packet;
            // Replies are matched by uid, so several animator nodes can share one actor without
            // triggering each other's output.
            if (o is Packet && string.Equals(uid, p.nodeID))
            {
                SendEventToNodePort("OnAnimationFinished");
            }
        }
    }
}
