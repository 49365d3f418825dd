/*
 * Flow node that sends every input event to the selected actor as a Packet with this node's uid
 * and the input port name, such as North or Left. When the actor replies with a packet carrying
 * the same uid, the reply's portName is fired as an output port unchanged, so the actor must
 * answer with Completed or OnTeleport for the flow to continue.
 */
using System;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
    {
    [NodeTint("#000000")]
    public class InfiniteSceneCustomNode : FD_BaseNode
        {
        [Input] public ActorPort ActorSelected;
        [Input] public FlowPort North;
        [Input] public FlowPort South;
        [Input] public FlowPort Left;
        [Input] public FlowPort Right;
        [Output] public FlowPort Completed;
        [Output] public FlowPort OnTeleport;
        
        /// <summary>
        /// Same shape as the actor's reply; InfiniteSceneCustomActor copies nodeID and rewrites
        /// portName before sending it back.
        /// </summary>
        public class Packet
            {
            public string nodeID;
            public string portName;
            public Packet() { }
            }
        protected override void Init()
            {
            base.Init();

            }

        protected override void EventOnPortReceived(string nodePortName)
            {
            Packet packetReceived = new Packet();
            ActorPort actorPort = GetInputValue<ActorPort>("ActorSelected");

            packetReceived.portName = nodePortName;
            packetReceived.nodeID = this.uid;
            if (actorPort == null)
                {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
                }

            SendEventToExternalActor(actorPort.actorID, packetReceived);
            }

        public override void OnExternalActorEvent(string actorId, object o)
            {
            base.OnExternalActorEvent(actorId, o);
            Packet evtPacket = o as Packet;
            // Null-conditional access keeps these logs from throwing when the payload is not a
            // Packet.
            Debug.Log($"------------------exit event received for node animator {evtPacket?.nodeID}");
            Debug.Log($"Sender|uid: {this.uid}");
            Debug.Log($"Sender|string comp: {string.Equals(this.uid, evtPacket?.nodeID)}");
            if (o is Packet && string.Equals(this.uid, evtPacket.nodeID))
                {
                    Debug.Log(evtPacket.portName);
                    SendEventToNodePort(evtPacket.portName);
                }
            }
        }
    }
