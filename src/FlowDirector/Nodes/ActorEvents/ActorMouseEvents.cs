/*
 * Flow node that turns mouse packets from its connected actor into graph flow. An external event
 * fires OnActorPressed only when it comes from the actor wired to Actor and is a Packet marked
 * OnClickDown.
 */
using System;
using FlowDirector.Nodes.Gameplay;
using FlowDirector.Nodes.Gameplay.SFX;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    public class ActorMouseEvents : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort Actor;
        
        [Output] public FlowPort OnActorPressed;

        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            // Returns null for every port, so nodes reading a value from this node get nothing.
            return null;
        }

        public class Packet
        {
            public enum EventType
            {
                None,
                OnClickDown
            }

            public EventType eventTriggered;
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            
            ActorPort actorPort = GetInputValue<ActorPort>("Actor", null);
            // Events from other actors, or arriving with no actor connected, are dropped before
            // the packet type is checked.
            if (actorPort != null && string.Equals(actorId, actorPort.actorID))
            {
                var packet = o as Packet;
                if (packet != null)
                {
                    if (packet.eventTriggered == Packet.EventType.OnClickDown)
                    {
                        SendEventToNodePort(("OnActorPressed"));
                    }
                }
            }
          
        }
    }
}
