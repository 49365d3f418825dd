/*
 * Flow node that requests a sound effect from the game. A flow into InputEvent builds an SFXPacket
 * from the inspector settings and adds the actor id from SFXPosition when one is connected. It
 * sends the packet to the game and fires OnSFXTriggered right away, without waiting for playback.
 * Any SFXPacket later reported back fires OnSFXFinished.
 */
using System;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.SFX
{
    [NodeTint("#eaf255")]
    public class PlaySFX : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort SFXPosition;

        [Input] public FlowPort InputEvent;
        [Output] public FlowPort OnSFXTriggered;
        [Output] public FlowPort OnSFXFinished;

        public string SFXId;

        public bool AttachToGameObject;
        public bool isMonolithic;
        public bool shouldLoop;
        public string MonolithicID = "";

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            SFXPacket packet = new SFXPacket();
            packet.SFXId = SFXId;

            if (nodePortName != null && nodePortName.Equals("InputEvent"))
            {
                ActorPort actorPort = GetInputValue<ActorPort>("SFXPosition", null);
                if (actorPort == null)
                {
                    // Having no actor connected is allowed here; actorID stays null instead of the
                    // node stopping with a warning as the other actor nodes do.
                    packet.actorID = null;
                }
                else
                {

                    packet.actorID = actorPort.actorID;
                }

                packet.isLocational = AttachToGameObject;
                packet.isMonolithic = isMonolithic;
                packet.MonolithicID = MonolithicID;
                packet.shouldLoop = shouldLoop;

                SendEventToGame(packet);

                SendEventToNodePort("OnSFXTriggered");
            }
        }
 
        public override void OnExternalActorEvent(string actorId, object o)
        {
            // SFXPacket has no node id, so this fires for any SFXPacket from any actor, not only
            // the one this node sent.
            if (o is SFXPacket packet)
            {
                SendEventToNodePort("OnSFXFinished");
            }
        }

        public class SFXPacket
        {
            public string SFXId;
            public string actorID;
            public bool isLocational;
            public bool isMonolithic;
            public bool shouldLoop;
            public string MonolithicID = "";
            /// <summary>
            /// Not filled by this node; ActorEvent_SFXLocation invokes it with its target object
            /// for non-monolithic sounds.
            /// </summary>
            public Action<GameObject> PlaySFXAction;
        }
    }
}
