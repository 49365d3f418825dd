/*
 * A flow node that asks an actor to play an animator state and resumes the flow when the actor
 * answers. A FlowChangeState event packs the node's settings and its uid into a Packet and sends
 * it to the selected actor. ActorEvent_Animator then plays the state and sends back Packets
 * carrying the same nodeID. OnExternalActorEvent matches that ID so only the requesting node
 * reacts. It fires OnCallback for the callback reply and OnAnimationFinished for the end reply.
 */
using XNode;
using FlowDirector.Data;
using UnityEngine;

namespace FlowDirector.Nodes.ActorController
{
    [Node.NodeTint("#f2a455")]
    public class ActorAnimator : Internal.FD_BaseNode
    {
        /// <summary>
        /// Gives a packet a nullable input flag. In the shown code the flag is false on requests
        /// that pause input, true on replies that restore it, and null otherwise.
        /// </summary>
        public interface INodePacket_SetDirectorInput
        {
            bool? InputEnabled();
        }


        public class Packet : INodePacket_SetDirectorInput
        {
            public string nodeID;

            public string animationName;
            public int layer;
            public bool forceEndFrame;
            /// <summary>
            /// This is a normalized animation time. A value of 0 means no extra callback is sent.
            /// </summary>
            public float callbackNormalizedTime;

            //Callback
            public bool isCallback;


            public bool? enableInput;  
            
            public bool? InputEnabled()
            {
                return enableInput;
            }
        }

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public Ports.ActorPort ActorSelected;

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort FlowChangeState;

        public string AnimationName;
        public int animatorLayer;
        public bool ForceEndFrame;
        /// <summary>
        /// Pausing only applies when the state plays from its start. With ForceEndFrame the
        /// animation ends almost at once.
        /// </summary>
        public bool PauseInputs = true;
        public float callbackTime;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnAnimationFinished;
        
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnCallback;


        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Packet packet = new Packet();
            Ports.ActorPort actorPort = GetInputValue<Ports.ActorPort>("ActorSelected");
            // Without an actor, the event is dropped and neither output fires.
            if (actorPort == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }

            switch (nodePortName)
            {
                case "FlowChangeState":
                    packet.nodeID = this.uid;
                    packet.animationName = AnimationName;
                    packet.forceEndFrame = ForceEndFrame;
                    packet.layer = animatorLayer;
                    packet.callbackNormalizedTime = callbackTime;

                    // For example, with ForceEndFrame false and PauseInputs true, the request
                    // carries enableInput false. The actor's reply for that request then carries
                    // true.
                    if(!ForceEndFrame && PauseInputs)
                    {
                        packet.enableInput = false;
                    }

                    SendEventToExternalActor(actorPort.actorID, packet);
                    break;
            }
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);

            Packet packet = o as Packet;
            
            // Replies from every actor arrive here. The uid match keeps other ActorAnimator nodes
            // from reacting to this node's replies. The type test runs before packet is used, so
            // non-Packet objects are skipped.
            if (o is ActorAnimator.Packet && this.uid == packet.nodeID)
            {
                if(packet.isCallback)
                {
                    SendEventToNodePort("OnCallback");
                }
                else
                {
                    SendEventToNodePort("OnAnimationFinished");
                }
            }
        }
    }
}
