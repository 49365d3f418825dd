/*
 * Flow graph node that turns signals on its input ports into CustomElevatorPacket messages for the
 * actor bound to its Actor port, stamping each with its own uid. It turns packets coming back from
 * that actor into signals on its output ports. One packet class carries both directions: requests
 * set open, keepOpen, forceClosed or customAction, and replies set OnDoorsOpened, OnDoorsClosed or
 * a customAction naming an output port.
 */
using FlowDirector.Nodes.Custom;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
{
    [NodeTint("#000000")]
    public class CustomElevator : FD_BaseNode
    {
        [Input] 
        public Ports.ActorPort Actor;

        [Input] 
        public FlowPort OpenFlow;

        [Input] 
        public FlowPort CloseFlow;

        [Input]
        public FlowPort ForceClosed;

        [Input]
        public FlowPort EmergencyBrake;

        [Output]
        public FlowPort OnDoorsOpened;
        
        [Output]
        public FlowPort OnDoorsClosed;
        
        [Input]
        public FlowPort CamillaSetupStart;
        [Input]
        public FlowPort CamillaSetupEnd;

        [Output]
        public FlowPort camillaStay;
        
        [Output]
        public FlowPort camillaLeave;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            // The check runs before a packet is built, so with no actor connected every input
            // signal is dropped after the warning.
            Ports.ActorPort actorPort = GetInputValue<Ports.ActorPort>("Actor", null);
            if (actorPort == null)
            {
                Debug.LogWarning("CustomElevator: Actor input is not connected.");
                return;
            }
            CustomElevatorPacket packet = new CustomElevatorPacket();
            packet.nodeID = this.uid;

            // Port names not listed here send nothing.
            switch (nodePortName)
            {
                case "OpenFlow":
                    packet.open = true;
                    // An unbound Actor port returns null; that case is handled above.
                    SendEventToExternalActor(actorPort.actorID, packet);
                    break;
                case "CloseFlow":
                    packet.open = false;
                    SendEventToExternalActor(actorPort.actorID, packet);
                    break;
                case "EmergencyBrake":
                    packet.keepOpen = true;
                    SendEventToExternalActor(actorPort.actorID, packet);
                    break;
                case "ForceClosed":
                    packet.forceClosed = true;
                    SendEventToExternalActor(actorPort.actorID, packet);
                    break;
                case "CamillaSetupStart":
                    packet.customAction = "CamillaSetupStart";
                    SendEventToExternalActor(actorPort.actorID, packet);
                    break;
                case "CamillaSetupEnd":
                    packet.customAction = "CamillaSetupEnd";
                    SendEventToExternalActor(actorPort.actorID, packet);
                    break;
            }
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            // Add your events to the Packet class
            CustomElevatorPacket packet = o as CustomElevatorPacket;

            if (packet != null)
            {
                // Packets stamped by another node are skipped. Packets with no nodeID, such as the
                // actor's Camilla notices, are accepted.
                if (!string.IsNullOrEmpty(packet.nodeID) && packet.nodeID != this.uid)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(packet.customAction))
                {
                    // The action string is used directly as a port name, so "camillaStay" and
                    // "camillaLeave" must match the output field names.
                    SendEventToNodePort(packet.customAction);
                }

                if (packet.OnDoorsOpened)
                {
                    // Returning here means a packet with both flags set fires only OnDoorsOpened.
                    SendEventToNodePort("OnDoorsOpened");
                    return;
                }

                if (packet.OnDoorsClosed)
                {
                    SendEventToNodePort("OnDoorsClosed");
                }
            }
        }

        public class CustomElevatorPacket
        {
            public string nodeID;
            public bool OnDoorsOpened { get; set; }
            public bool OnDoorsClosed { get; set; }
            public bool open;
            public bool keepOpen;
            public bool forceClosed;
            public string customAction;
        }
    }
}
