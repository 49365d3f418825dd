/*
 * Flow node that relays CrawlBack and BossDefeated input events to the actor chosen by the
 * ActorSelected input, wrapped in a Packet holding this node's uid and the port name. The actor is
 * expected to answer with that packet; when the reply's nodeID matches this node, CrawlBack
 * continues through CrawlBackOut and BossDefeated through OnCompleted. Events on other ports are
 * not forwarded, and nothing is sent when no actor is connected.
 */
using System;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using Newtonsoft.Json;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
    {
    [NodeTint("#000000")]
    public class FinalBossCustomNode: FD_BaseNode
        {
        [Input] public ActorPort ActorSelected;
        [Input] public FlowPort CrawlBack;
        [Input] public FlowPort BossDefeated;
        [Output] public FlowPort CrawlBackOut;
        [Output] public FlowPort OnCompleted;

        /// <summary>
        /// Reply carrier: nodeID lets a node ignore actor events meant for other nodes, portName
        /// tells which input started the exchange.
        /// </summary>
        public class Packet
            {
            public string nodeID;
            public string portName;
            public Packet() { }
            }
        protected override void EventOnPortReceived(string nodePortName)
            {
            Debug.LogWarning("Final boss custom node");
            Packet packetReceived = new Packet();
            // Read on every event, so the actor currently wired to ActorSelected is the one
            // addressed.
            ActorPort actorPort = GetInputValue<ActorPort>("ActorSelected");

            packetReceived.portName = nodePortName;
            packetReceived.nodeID = this.uid;
            if (actorPort == null)
                {
                Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
                return;
                }
            if (string.Equals(nodePortName, "CrawlBack"))
                {
                SendEventToExternalActor(actorPort.actorID, packetReceived);
                }
            if (string.Equals(nodePortName, "BossDefeated"))
                {
                SendEventToExternalActor(actorPort.actorID, packetReceived);
                }
            
            }

        public override void OnExternalActorEvent(string actorId, object o)
            {
            base.OnExternalActorEvent(actorId, o);
            Packet evtPacket = o as Packet;
            Debug.Log("final boss custom node packet received");
            // The type check comes first, so evtPacket is only dereferenced when the cast
            // succeeded; the uid match filters out replies addressed to other nodes using the same
            // actor.
            if (o is Packet && string.Equals(this.uid, evtPacket.nodeID))
                {
                Debug.Log($"------------------exit event received for node animator {evtPacket.nodeID}");
                Debug.Log($"Sender|uid: {this.uid}");
                Debug.Log($"Sender|string comp: {string.Equals(this.uid, evtPacket.nodeID)}");
                Debug.Log(evtPacket.portName);
                if (evtPacket.portName == "CrawlBack")
                    {
                    SendEventToNodePort("CrawlBackOut");
                    }
                if (evtPacket.portName == "BossDefeated")
                    {
                    SendEventToNodePort("OnCompleted");
                    }
                }
            }
        }
    }
