/*
 * Flow-graph node for the music panel. When InputEvent arrives, it sends an enabling
 * MusicPanelPacket to the actor connected to the Actor port. When that actor later sends any
 * MusicPanelPacket back, the node fires OnCompleteEvent and sends the actor a disabling packet.
 */
using FlowDirector;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;
using FlowDirector.Ports;
using FlowDirector.Nodes;

namespace FlowDirector.Nodes.Custom.MusicPanel
{
    [NodeTint("#000000")]
    public class MusicPanelCustomNode : FD_BaseNode
    {
        [Input] public ActorPort Actor;
        [Input] public FlowPort InputEvent;
        [Output] public FlowPort OnCompleteEvent;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            MusicPanelPacket musicPanelPacket = new MusicPanelPacket();
            switch (nodePortName)
            {
                case nameof(InputEvent):
                    // With no actor connected this is null, and no packet is sent.
                    ActorPort actor = GetInputValue<ActorPort>(nameof(Actor), null);
                    musicPanelPacket.enable = true;
                    if (actor != null)
                        SendEventToExternalActor(actor.actorID, musicPanelPacket);
                    break;
            }
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);

            // Only the packet's type is checked. Its enable flag is ignored.
            if(o is MusicPanelPacket)
            {
                MusicPanelPacket musicPanelPacket = new MusicPanelPacket();

                musicPanelPacket.enable = false;

                SendEventToNodePort(nameof(OnCompleteEvent));
                SendEventToExternalActor(actorId, musicPanelPacket);
            }
        }

        /// <summary>
        /// Payload shared with MusicPanelActor: true turns its buttons on, false turns them off.
        /// </summary>
        public class MusicPanelPacket
        {
            public bool enable;
        }
    }
}
