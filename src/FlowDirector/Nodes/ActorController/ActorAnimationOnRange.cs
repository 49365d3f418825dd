/*
 * A flow node that builds a packet holding a value when an event reaches UpdateValueEvent. It
 * sends the packet to the selected actor, where ActorEvent_AnimationOnRange maps the value to a
 * rotation. The value comes from the RangeActualValue input, or from ValueToSet when
 * UseInternalValue is set. FlowOutput fires before the packet goes out.
 */
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{
    public class ActorAnimationOnRange : Internal.FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort UpdateValueEvent;

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public Ports.ActorPort ActorSelected;

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public float RangeActualValue;

        public bool UseInternalValue;

        public float ValueToSet;

		[Output(ShowBackingValue.Never, ConnectionType.Multiple)]
		public FlowPort FlowOutput;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Packet packet = new Packet();
            Ports.ActorPort actorPort = GetInputValue<Ports.ActorPort>("ActorSelected");

            switch (nodePortName)
            {
                // Events on any other port are ignored.
                case "UpdateValueEvent":
                    // The 0f passed to GetInputValue is the fallback it returns when the input
                    // gives no value.
                    if(!UseInternalValue)
						packet.valueUpdate = GetInputValue<float>("RangeActualValue", 0f);
				    else
                        packet.valueUpdate = ValueToSet;
                        
                    SendEventToNodePort("FlowOutput");
                    // Without a selected actor, FlowOutput still fires but no packet is sent.
                    if (actorPort != null)
                        SendEventToExternalActor(actorPort.actorID, packet);
                    break;
            }
        }

        public class Packet
        {
            public float valueUpdate;
        }
    }
}
