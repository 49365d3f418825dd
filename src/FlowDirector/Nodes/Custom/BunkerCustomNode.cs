/*
 * A graph node that relays flow events to the bunker actor and turns the actor's replies into
 * outputs. Each input port event sends a packet with the port name, this node's uid and the
 * current LockPosition and MotorStatus values. Replies whose nodeID equals this uid fire the
 * output port whose name the reply carries. The output field names must therefore match the
 * strings the actor sends.
 */
using System;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector;
using XNode;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

namespace FlowDirector.Nodes.Custom
{
    [Node.NodeTint("#000000")]
    public class BunkerCustomNode : FD_BaseNode
    {
	    [Node.Input(ShowBackingValue.Unconnected)]
        public ActorPort ActorSelected;
        [Node.Input(ShowBackingValue.Unconnected)]
        public FlowPort MotorStart;
        [Node.Input(ShowBackingValue.Unconnected)]
        public FlowPort MotorStop;
        [Node.Input(ShowBackingValue.Unconnected)]
        public FlowPort LockEvent;
        [Node.Input(ShowBackingValue.Unconnected)]
        public FlowPort EndPuzzle;
        [Node.Input(ShowBackingValue.Unconnected)]
        public FlowPort SceneSetupDone;
        [Node.Input(ShowBackingValue.Unconnected)]
        public DataValue LockPosition;
        [Node.Input(ShowBackingValue.Unconnected)]
        public DataValue MotorStatus;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort CompletedSceneSetup;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort Completed;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort LockFinal;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort LeftOut;
        [Node.Output (ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort RightOut;

        protected override void Init()
        {
            base.Init();
        }
        protected override void EventOnPortReceived(string nodePortName)
        {
            // The data values are read again on each event, so the actor sees their state at that
            // moment.
            var myPacket = new Packet();
		    var actorPort = this.GetInputValue<ActorPort>("ActorSelected");
            myPacket.portName = nodePortName;
            myPacket.nodeID = uid;
            myPacket.lockPosition = this.GetInputValue<DataValue>("LockPosition");
            myPacket.motorStatus = this.GetInputValue<DataValue>("MotorStatus");

            // The packet is built first, but nothing is sent unless an actor node is connected.
            if(actorPort == null)
            {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
            }
            SendEventToExternalActor(actorPort.actorID , myPacket);
        }
        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);
            var myObject = o as Packet;

            // Matching nodeID against uid lets several nodes of this type share actors, while each
            // reacts only to replies for its own packets.
            if( o is Packet && string.Equals(uid, myObject.nodeID))
            {
                SendEventToNodePort(myObject.portName);

            }
        }
        /// <summary>
        /// lockPosition carries the "Left" or "Right" value the actor tests for LockEvent.
        /// </summary>
        public class Packet
        {
            public string nodeID;
            public string portName;
            public DataValue lockPosition;
            public DataValue motorStatus;
            public Packet(){}
        }	
    }
}
