/*
 * Flow node that, on InputEvent, handles up to three connected actors in turn. A connected
 * TriggerToDisable gets a disable packet through the game event path and fires OnClose. A
 * connected TriggerToEnable gets an enable packet sent straight to that actor. A connected
 * NextActorToEnable gets a turn-on packet for its game objects. Each step runs only if its port is
 * connected, and the other steps still run when one is missing.
 */
using FlowDirector.Nodes.ActorController;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    public class DisableHintable : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort TriggerToDisable;
        
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort TriggerToEnable;
        
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort NextActorToEnable;
        
        [Input] public FlowPort InputEvent;
        
        [Output] public FlowPort OnClose;
        

        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (nodePortName != null && nodePortName.Equals("InputEvent"))
            {
                DisableHintablePacket packet = new DisableHintablePacket();
                // OnClose fires only inside this branch, so with no TriggerToDisable connected the
                // node never continues through OnClose.
                if (GetInputValue<ActorPort>("TriggerToDisable", null) != null)
                {
                    packet.triggerUID = GetInputValue<ActorPort>("TriggerToDisable", null).actorID;
                    SendEventToGame(packet);
                    SendEventToNodePort("OnClose");
                }

                ActorPort actorPort = GetInputValue<ActorPort>("TriggerToEnable", null);
                if (actorPort != null)
                {
                    EnableHintablePacket packet2 = new EnableHintablePacket();
                    packet2.triggerUID = GetInputValue<ActorPort>("TriggerToEnable", null).actorID;
                    SendEventToExternalActor(actorPort.actorID, packet2);
                }

                ActorPort actorPortToEnable = GetInputValue<ActorPort>("NextActorToEnable", null);
                if (actorPortToEnable == null)
                {
                    // Nothing is connected to NextActorToEnable, so there is nothing to turn on;
                    // the earlier packets have already been sent.
                    return;
                }

                var packet3 = new ActorGameObjectsTurnOnOff.Packet();
                packet3.active = true;

                SendEventToExternalActor(actorPortToEnable.actorID, packet3);
            }
        }

        /// <summary>
        /// Carries the actor id read from TriggerToDisable.
        /// </summary>
        public class DisableHintablePacket
        {
            public string triggerUID;
        }
        
        public class EnableHintablePacket
        {
            public string triggerUID;
        }
    }
}
