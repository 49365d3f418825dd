/*
 * Holds an actor ID picked in the editor and hands it to connected nodes as an ActorPort. Changes
 * to the selection, new or removed connections, and cloning all go through UpdateSelection.
 * UpdateSelection calls UpdateActorUsedOnNode once for this node and once for each node linked to
 * the ActorSelected output. It passes the selected ID, or null when the selection is empty.
 * Removing the node makes the same pass with null for every linked node.
 */
using Cinemachine;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using Newtonsoft.Json.Linq;
using TS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    [NodeTint("#ff9ea8")]
    public class ActorSelection : FD_BaseNode
    {
        /// <summary>
        /// Empty by default, so a new node reports no actor until UpdateSelection sets one. It is
        /// hidden from the default inspector.
        /// </summary>
        [HideInInspector]public string selectedActor = string.Empty;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public ActorPort ActorSelected;
        protected override void Init()
        {
            base.Init();
        }
        public override object GetValue(NodePort port)
        {
            switch (port.fieldName)
            {
                case nameof(ActorSelected):
                    // A new ActorPort is built on every read, so a reader that edits its actorID
                    // does not change this node's selection.
                    var actorPort = new ActorPort();
                    actorPort.actorID = selectedActor;
                    return actorPort;
            }

            return null;
        }

        public override void OnCreateConnection(NodePort from, NodePort to)
        {
            base.OnCreateConnection(from, to);
            // Running the current selection again pushes it to the node just linked as well as to
            // those already linked.
            UpdateSelection(selectedActor);
        }

        public override void OnRemoveConnection(NodePort from, NodePort to)
        {
            UpdateSelection(selectedActor);
        }

        public void UpdateSelection(string newActorSelection)
        {
            selectedActor = newActorSelection;
            if (string.IsNullOrEmpty(selectedActor))
            {
                UpdateActorUsedOnNode(null, uid);
            }
            else
            {
                UpdateActorUsedOnNode(selectedActor, null);
            }

            // GetConnections yields the ports at the other end of each link; node.node is the node
            // that owns each of those ports.
            foreach (var node in GetPort("ActorSelected").GetConnections())
            {
                var thisNode = node.node;

                if (string.IsNullOrEmpty(selectedActor))
                {
                    UpdateActorUsedOnNode(null,thisNode.uid);
                }
                else
                {
                    UpdateActorUsedOnNode(selectedActor,thisNode.uid);
                }
            }
        }

        public override void OnRemoveNode()
        {
            UpdateActorUsedOnNode(uid, null);

            foreach (var node in GetPort("ActorSelected").GetConnections())
            {
                UpdateActorUsedOnNode(null, node.node.uid);
            }
        }

        public override void OnCloneNodeReady()
        {
            base.OnCloneNodeReady();
            UpdateSelection(selectedActor);
        }
    }
}
