/*
 * Relays a SceneSetupEvent.Packet, received as an external actor event, to the OnSceneSetupEvent
 * output. The node has no inputs and returns no values.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    [NodeTint("#ff0000")]
    public class SceneSetupEvent : FD_BaseNode
    {
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnSceneSetupEvent;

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
            // The actor ID is not checked, so a Packet from any actor fires the output; other
            // objects are ignored.
            if (o is Packet)
            {
                SendEventToNodePort(nameof(OnSceneSetupEvent));
            }
        }

        public class Packet
        {
            public Packet() { }
        }
    }
}
