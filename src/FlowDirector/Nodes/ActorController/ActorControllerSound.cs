/*
 * Flow node tied to one chosen actor. It relays that actor's events into the flow and exposes a
 * bool output. GetValue answers the SoundState port from m_soundState and returns null for any
 * other port.
 */
using FlowDirector.Data;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{

	public class ActorControllerSound : FlowDirector.Nodes.Internal.FD_BaseNode
	{

		#region Ports
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort TurnOn;
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort TurnOff;
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnActorPressed;
		#endregion // Ports

		/// <summary>
		/// Starts empty, so until an actor is chosen, only an event with an empty actor id would
		/// match.
		/// </summary>
		[HideInInspector] public string selectedActor = string.Empty;

		[Output(ShowBackingValue.Never, ConnectionType.Multiple)]
		public bool SoundState;

		private bool m_soundState;

		protected override void Init()
		{
			base.Init();
		}

        public override object GetValue(NodePort port)
        {
			if (string.Equals(port.fieldName, nameof(SoundState)))
            {
				return m_soundState;
            }

			return null;
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
			// Events from other actors are ignored, and the payload o is not inspected.
			if (actorId == selectedActor)
            {
				SendEventToNodePort("OnActorPressed");
            }
        }
    }
}
