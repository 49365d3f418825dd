// Stand-in for xNode's NodePort: a named input or output of a node and the ports it is connected to.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XNode
{
    [Serializable]
    public class NodePort
    {
        [Serializable]
        internal class PortConnection
        {
            public Node node;
            public string fieldName;
        }

        [SerializeField] private string _fieldName;
        [SerializeField] private Node _node;
        [SerializeField] private bool _isInput;
        [SerializeField] internal List<PortConnection> connections = new List<PortConnection>();

        internal NodePort(string fieldName, Node node, bool isInput)
        {
            _fieldName = fieldName;
            _node = node;
            _isInput = isInput;
        }

        public string fieldName { get { return _fieldName; } }

        public Node node
        {
            get { return _node; }
            internal set { _node = value; }
        }

        internal bool IsInput { get { return _isInput; } }

        /// <summary>
        /// The ports at the other end of each connection, in the order they were made.
        /// </summary>
        public List<NodePort> GetConnections()
        {
            List<NodePort> result = new List<NodePort>();
            foreach (PortConnection connection in connections)
            {
                if (connection.node == null)
                {
                    continue;
                }
                NodePort port = connection.node.GetPort(connection.fieldName);
                if (port != null)
                {
                    result.Add(port);
                }
            }
            return result;
        }

        internal bool IsConnectedTo(NodePort port)
        {
            foreach (PortConnection connection in connections)
            {
                if (connection.node == port.node && connection.fieldName == port.fieldName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins an output to an input; both nodes are told through OnCreateConnection(output, input).
        /// </summary>
        public void Connect(NodePort port)
        {
            if (port == null || port == this)
            {
                Debug.LogWarning("Cannot connect a port to null or to itself");
                return;
            }
            if (port.IsInput == IsInput)
            {
                Debug.LogWarning("Cannot connect two " + (IsInput ? "input" : "output") + " ports: " + fieldName + ", " + port.fieldName);
                return;
            }
            // An existing connection returns silently here, where xNode logs a warning.
            if (IsConnectedTo(port))
            {
                return;
            }

            // Connection types are not checked, so unlike xNode a port set to Override keeps its
            // earlier connections.
            connections.Add(new PortConnection { node = port.node, fieldName = port.fieldName });
            port.connections.Add(new PortConnection { node = node, fieldName = fieldName });

            NodePort output = IsInput ? port : this;
            NodePort input = IsInput ? this : port;
            node.OnCreateConnection(output, input);
            port.node.OnCreateConnection(output, input);
        }

        /// <summary>
        /// Breaks the connection to port, if any; both nodes are told through OnRemoveConnection(output, input).
        /// </summary>
        public void Disconnect(NodePort port)
        {
            if (port == null || !IsConnectedTo(port))
            {
                return;
            }

            connections.RemoveAll(c => c.node == port.node && c.fieldName == port.fieldName);
            port.connections.RemoveAll(c => c.node == node && c.fieldName == fieldName);

            NodePort output = IsInput ? port : this;
            NodePort input = IsInput ? this : port;
            node.OnRemoveConnection(output, input);
            port.node.OnRemoveConnection(output, input);
        }

        internal void ClearConnections()
        {
            foreach (NodePort port in GetConnections())
            {
                Disconnect(port);
            }
            connections.Clear();
        }

        internal T GetInputValue<T>()
        {
            List<NodePort> others = GetConnections();
            if (others.Count == 0)
            {
                return default(T);
            }
            object value = others[0].node.GetValue(others[0]);
            return value is T ? (T)value : default(T);
        }

        internal T[] GetInputValues<T>()
        {
            List<NodePort> others = GetConnections();
            T[] values = new T[others.Count];
            for (int i = 0; i < others.Count; i++)
            {
                object value = others[i].node.GetValue(others[i]);
                values[i] = value is T ? (T)value : default(T);
            }
            return values;
        }
    }
}
