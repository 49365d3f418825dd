using FlowDirector.Nodes.Gameplay.UserActions;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
{
    /// <summary>
    /// Drives a pushable object (PushMechanicCustomActor): setup, grabbing it from the front or the
    /// back, and the player's input while pushing. The actor answers with the port to fire (OnExit).
    /// </summary>
    [NodeTint("#000000")]
    public class PushMechanicCustomNode : FD_BaseNode
    {
        [Input] public ActorPort ActorSelected;
        [Input] public FlowPort OnSetup;
        [Input] public FlowPort OnActivate;
        [Input] public FlowPort OnActivateBack;
        [Input] public FlowPort OnInput;
        [Input] public Gameplay_UserActions_OnInputEvent.InputEvent InputEvent;
        [Output] public FlowPort OnExit;

        public class Packet
        {
            public string portName;
            public string nodeID;
            public object data;
            public Gameplay_UserActions_OnInputEvent.InputEvent inputPacket;
            public bool savePosition;
            public Packet() { }
        }

        protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Every input port becomes one packet named after it; OnInput carries the input event read
        /// from InputEvent.
        /// </summary>
        protected override void EventOnPortReceived(string nodePortName)
        {
            ActorPort actorPort = GetInputValue<ActorPort>(nameof(ActorSelected));
            if (actorPort == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }

            Packet packet = new Packet();
            packet.portName = nodePortName;
            packet.nodeID = this.uid;

            switch (nodePortName)
            {
                case nameof(OnInput):
                    packet.inputPacket = GetInputValue<Gameplay_UserActions_OnInputEvent.InputEvent>(nameof(InputEvent));
                    break;
            }

            SendEventToExternalActor(actorPort.actorID, packet);
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);
            if (o is Packet packet && string.Equals(this.uid, packet.nodeID))
            {
                SendEventToNodePort(packet.portName);
            }
        }
    }
}
