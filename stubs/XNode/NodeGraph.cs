// Stand-in for xNode's NodeGraph: the asset that owns a set of nodes; adds, removes and copies them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XNode
{
    public abstract class NodeGraph : ScriptableObject
    {
        public List<Node> nodes = new List<Node>();

        /// <summary>
        /// Creates a node of type, gives it a new uid and its ports, and runs its Init once its graph is set.
        /// </summary>
        public virtual Node AddNode(Type type)
        {
            Node node = (Node)CreateInstance(type);
            node.graph = this;
            node.uid = Guid.NewGuid().ToString();
            node.UpdatePorts();
            nodes.Add(node);
            node.InitNode();
            return node;
        }

        /// <summary>
        /// Copies original into this graph under a new uid, without its connections.
        /// </summary>
        public virtual Node CopyNode(Node original)
        {
            Node node = Instantiate(original);
            node.graph = this;
            node.uid = Guid.NewGuid().ToString();
            node.CopyPortsFrom(original, null);
            node.UpdatePorts();
            nodes.Add(node);
            node.InitNode();
            return node;
        }

        /// <summary>
        /// Tells the node (OnRemoveNode), breaks its connections, and destroys it.
        /// </summary>
        public virtual void RemoveNode(Node node)
        {
            node.OnRemoveNode();
            node.ClearConnections();
            nodes.Remove(node);
            Destroy(node);
        }

        /// <summary>
        /// A copy of the graph and of all its nodes; the copies keep their uids and are connected to each other as
        /// the originals are.
        /// </summary>
        public virtual NodeGraph Copy()
        {
            NodeGraph graph = Instantiate(this);
            graph.nodes = new List<Node>();
            Dictionary<Node, Node> map = new Dictionary<Node, Node>();
            foreach (Node original in nodes)
            {
                if (original == null)
                {
                    continue;
                }
                Node node = Instantiate(original);
                node.graph = graph;
                graph.nodes.Add(node);
                map.Add(original, node);
            }
            foreach (KeyValuePair<Node, Node> pair in map)
            {
                pair.Value.CopyPortsFrom(pair.Key, map);
            }
            foreach (Node node in graph.nodes)
            {
                node.InitNode();
            }
            return graph;
        }
    }
}
