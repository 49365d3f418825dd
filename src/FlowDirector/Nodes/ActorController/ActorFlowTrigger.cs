/*
 * Flow node that sets the state of an actor picked through ActorSelected. When ActorSetStateEvent
 * fires, it reads a bool from ActorStateToSet and sends it to that actor in a FlowTriggerPayload
 * together with isExternal. It then continues the flow through OnStateChange. With no actor
 * connected, nothing is sent and the flow stops here.
 */
using UnityEngine;
using XNode;
using FlowDirector.Data;
using FlowDirector.Ports;

namespace FlowDirector.Nodes.ActorController
{
	public class ActorFlowTrigger : FlowDirector.Nodes.Internal.FD_BaseNode
	{
		#region
		public class Packet
		{
			public bool state;
		}
		#endregion // Ports

		#region Ports
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public ActorPort ActorSelected;
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort ActorSetStateEvent;
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue ActorStateToSet;

		#endregion // Ports

		/// <summary>
		/// Copied into each payload sent to the actor.
		/// </summary>
		public bool isExternal;

		[Output(ShowBackingValue.Never, ConnectionType.Multiple)]
		public FlowPort OnStateChange;

		protected override void Init()
		{
			base.Init();
		}

		protected override void EventOnPortReceived(string nodePortName)
		{
			// The payload is marked as coming from a flow node before any checks run.
			ActorEvent_TriggerFlow.FlowTriggerPayload p = new ActorEvent_TriggerFlow.FlowTriggerPayload();
			p.eventType = ActorEvent_TriggerFlow.FlowTriggerPayload.Type.EventFromFlowNode;

			var actorPort = GetInputValue<ActorPort>(nameof(ActorSelected));

			// Returning here also skips OnStateChange, so the flow does not continue without an
			// actor.
			if (actorPort == null) //Early output if no actor selected
			{
				return;
			}

			switch (nodePortName)
			{
				// Port names other than ActorSetStateEvent fall through without effect.
				case string s when nodePortName ==  nameof(ActorSetStateEvent):
					{
						p.triggerOn = GetInputValue<DataValue>(nameof(ActorStateToSet)).Get<bool>();
						p.isExternal = isExternal;
						// The actor is told first, and only then does the flow move on through
						// OnStateChange.
						SendEventToExternalActor(actorPort.actorID, p);
						SendEventToNodePort(nameof(OnStateChange));
						break;
					}
			}
		}
	}
}
