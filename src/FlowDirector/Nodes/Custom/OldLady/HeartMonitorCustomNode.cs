/*
 * Flow node that reacts when its InputEvent port fires. It sends an empty MonitorPacket to the
 * actor on the Actor port, if one is connected, and then fires OnEventSent. HBMonitorTextureRun
 * reacts to the packet's type alone.
 */
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using XNode;

namespace FlowDirector.Nodes.Custom.OldLady
{
	[Node.NodeTint("#000000")]
	public class HeartMonitorCustomNode : FD_BaseNode
	{
		[Node.Input]
		public ActorPort Actor;

		[Node.Input]
		public FlowPort InputEvent;

		[Node.Output(connectionType = Node.ConnectionType.Multiple)]
		public FlowPort OnEventSent;

		protected override void Init()
		{
			base.Init();
		}

		protected override void EventOnPortReceived(string nodePortName)
		{
			MonitorPacket monitorPacket = new MonitorPacket();
			if (nodePortName == "InputEvent")
			{
				ActorPort actorPort = GetInputValue<ActorPort>("Actor");
				if (actorPort != null)
					SendEventToExternalActor(actorPort.actorID, monitorPacket);
				// OnEventSent fires even when no actor is connected.
				SendEventToNodePort("OnEventSent");
			}
		}

		public class MonitorPacket
		{
		}
	}
}
