/*
 * Flow node that asks its connected actor to change a light. A flow into FlowChangeState copies
 * the inspector settings (light name, fade type, fade time, on or off) and this node's uid into a
 * packet and sends it to the actor. A Packet coming back with the same uid fires
 * OnLightAnimFinished.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{
    [NodeTint("#f2a455")]
    public class PuzzleIlluminationActor : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort ActorSelected;

        [Input] public FlowPort FlowChangeState;

        public string lightName;
        public Packet.FadeType fadeType;
        public float fadeTime = 0.5f;
        public bool turnOn;


        [Output] public FlowPort OnLightAnimFinished;

        protected override void Init()
        {
            base.Init();
        }
        
        protected override void EventOnPortReceived(string nodePortName)
        {
            // Other input ports are ignored, and with no connected actor the node only logs a
            // warning.
            if (string.Equals(nodePortName, "FlowChangeState"))
            {
                Packet packet = new Packet();

                ActorPort actorPort = GetInputValue<ActorPort>("ActorSelected", null);
                if (actorPort == null)
                {
                    Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                    return;
                }

                packet.nodeID = uid;
                packet.lightName = lightName;
                packet.fadeType = fadeType;
                packet.turnOn = turnOn;
                packet.fadeTime = fadeTime;
                SendEventToExternalActor(actorPort.actorID, packet);
            }
        }

        public class Packet
        {
            /// <summary>
            /// Static is the only fade type, so every packet carries it.
            /// </summary>
            public enum FadeType
            {
                Static
            }
            
            public string nodeID;
            public string lightName;
            public FadeType fadeType;
            public bool turnOn;
            public float fadeTime;
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            var packet = o as Packet;
            if (packet != null)
            {
                // The uid check filters out replies meant for other instances of this node.
                if (string.Equals(uid, packet.nodeID))
                {
                    SendEventToNodePort("OnLightAnimFinished");
                }
            }
        }
    }
}
