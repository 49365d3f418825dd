/*
 * Fires OnPuzzleActivate on every activation event. It also fires OnActorActivatePuzzle when the
 * activating actor's ID equals the one on triggerActor. External actor events are ignored, and the
 * node supplies no output values.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    [NodeTint("#ff0000")]
    public class PuzzleActivateEvent : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort triggerActor;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnPuzzleActivate;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnActorActivatePuzzle;

        protected override void Init()
        {
            base.Init();
        }
        public override object GetValue(NodePort port)
        {
            return null;
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
        }

        public override void OnActivateEvent(string actorId)
        {
            // Fires before the actor check, so the general output runs first and also fires when
            // no actor is connected.
            SendEventToNodePort(nameof(OnPuzzleActivate));
            var actor = this.GetInputValue<ActorPort>("triggerActor", null);
            if (actor != null)
            {
                // Plain string equality, so a null ID on both sides also counts as a match.
                if(actorId == actor.actorID)
                {
                    SendEventToNodePort(nameof(OnActorActivatePuzzle));
                }
            }
        }

        public class PacketActivateEvent
        {
            public PacketActivateEvent()
            {
            }
        }
    }
}
