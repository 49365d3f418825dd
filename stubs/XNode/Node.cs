// Stand-in for xNode's Node as the game's fork has it: ports made from [Input]/[Output] fields, values pulled through connections, flow events pushed along them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace XNode
{
    public abstract class Node : ScriptableObject
    {
        public enum ShowBackingValue
        {
            Never,
            Unconnected
        }

        public enum ConnectionType
        {
            Multiple
        }

        public enum TypeConstraint
        {
            None
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class InputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;
            public TypeConstraint typeConstraint;
            public bool dynamicPortList;

            public InputAttribute(ShowBackingValue backingValue = ShowBackingValue.Unconnected, ConnectionType connectionType = ConnectionType.Multiple, TypeConstraint typeConstraint = TypeConstraint.None, bool dynamicPortList = false)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
                this.typeConstraint = typeConstraint;
                this.dynamicPortList = dynamicPortList;
            }
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class OutputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;
            public TypeConstraint typeConstraint;
            public bool dynamicPortList;

            public OutputAttribute(ShowBackingValue backingValue = ShowBackingValue.Never, ConnectionType connectionType = ConnectionType.Multiple, TypeConstraint typeConstraint = TypeConstraint.None, bool dynamicPortList = false)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
                this.typeConstraint = typeConstraint;
                this.dynamicPortList = dynamicPortList;
            }

            [Obsolete("Use the constructor with a TypeConstraint")]
            public OutputAttribute(ShowBackingValue backingValue, ConnectionType connectionType, bool dynamicPortList)
                : this(backingValue, connectionType, TypeConstraint.None, dynamicPortList)
            {
            }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class NodeTintAttribute : Attribute
        {
            public string hex;

            public NodeTintAttribute(string hex)
            {
                this.hex = hex;
            }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public class NodeWidthAttribute : Attribute
        {
            public int width;

            public NodeWidthAttribute(int width)
            {
                this.width = width;
            }
        }

        private class PortField
        {
            public FieldInfo field;
            public bool isInput;
            public bool dynamicPortList;
        }

        private static readonly Dictionary<Type, List<PortField>> s_portFields = new Dictionary<Type, List<PortField>>();

        public NodeGraph graph;

        /// <summary>
        /// Given when the node is added to a graph; a copy of the whole graph keeps it, CopyNode gives a new one.
        /// </summary>
        public string uid;

        [SerializeField] internal List<NodePort> ports = new List<NodePort>();

        protected virtual void Init()
        {
        }

        internal void InitNode()
        {
            Init();
        }

        public virtual object GetValue(NodePort port)
        {
            return null;
        }

        public virtual void OnCreateConnection(NodePort from, NodePort to)
        {
        }

        public virtual void OnRemoveConnection(NodePort from, NodePort to)
        {
        }

        /// <summary>
        /// Called by the graph before the node loses its connections and leaves the graph.
        /// </summary>
        public virtual void OnRemoveNode()
        {
        }

        /// <summary>
        /// Called by the owner of a copied graph or node once the copy is wired into its graph.
        /// </summary>
        public virtual void OnCloneNodeReady()
        {
        }

        /// <summary>
        /// Port of a field, or a dynamic port such as "bools 0"; null when the node has none of that name.
        /// </summary>
        public NodePort GetPort(string fieldName)
        {
            NodePort port = FindPort(fieldName);
            if (port == null)
            {
                UpdatePorts();
                port = FindPort(fieldName);
            }
            return port;
        }

        public T GetInputValue<T>(string fieldName, T fallback = default(T))
        {
            NodePort port = GetPort(fieldName);
            if (port != null && port.GetConnections().Count > 0)
            {
                return port.GetInputValue<T>();
            }
            return fallback;
        }

        public T[] GetInputValues<T>(string fieldName, params T[] fallback)
        {
            NodePort port = GetPort(fieldName);
            if (port != null && port.GetConnections().Count > 0)
            {
                return port.GetInputValues<T>();
            }
            return fallback;
        }

        /// <summary>
        /// Sends a flow event out of an output port to every input connected to it.
        /// </summary>
        public void SendEventToNodePort(string portName)
        {
            NodePort port = GetPort(portName);
            if (port == null)
            {
                Debug.LogWarning("Node " + name + " has no port " + portName);
                return;
            }
            foreach (NodePort target in port.GetConnections())
            {
                target.node.EventOnPortReceived(target, this);
            }
        }

        /// <summary>
        /// Sends a flow event to one input port only (one of the connections of an output).
        /// </summary>
        public void SendEventToSingleNodePort(NodePort port)
        {
            if (port == null || port.node == null)
            {
                return;
            }
            port.node.EventOnPortReceived(port, this);
        }

        protected virtual void EventOnPortReceived(NodePort port, Node senderNode)
        {
            EventOnPortReceived(port.fieldName);
        }

        protected virtual void EventOnPortReceived(string nodePortName)
        {
        }

        private NodePort FindPort(string fieldName)
        {
            foreach (NodePort port in ports)
            {
                if (port.fieldName == fieldName)
                {
                    return port;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the ports this node's fields call for and does not have yet: one per [Input]/[Output] field, inherited
        /// ones included, and for a dynamic port list one per element, named "field index".
        /// </summary>
        internal void UpdatePorts()
        {
            foreach (PortField portField in GetPortFields(GetType()))
            {
                if (!portField.dynamicPortList)
                {
                    AddPortIfMissing(portField.field.Name, portField.isInput);
                    continue;
                }
                ICollection list = portField.field.GetValue(this) as ICollection;
                int count = list == null ? 0 : list.Count;
                for (int i = 0; i < count; i++)
                {
                    AddPortIfMissing(portField.field.Name + " " + i, portField.isInput);
                }
            }
        }

        private void AddPortIfMissing(string fieldName, bool isInput)
        {
            if (FindPort(fieldName) == null)
            {
                ports.Add(new NodePort(fieldName, this, isInput));
            }
        }

        private static List<PortField> GetPortFields(Type type)
        {
            List<PortField> result;
            if (s_portFields.TryGetValue(type, out result))
            {
                return result;
            }

            result = new List<PortField>();
            List<Type> hierarchy = new List<Type>();
            for (Type t = type; t != null && t != typeof(Node); t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }
            foreach (Type t in hierarchy)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    InputAttribute input = field.GetCustomAttribute<InputAttribute>();
                    OutputAttribute output = field.GetCustomAttribute<OutputAttribute>();
                    if (input != null)
                    {
                        result.Add(new PortField { field = field, isInput = true, dynamicPortList = input.dynamicPortList });
                    }
                    else if (output != null)
                    {
                        result.Add(new PortField { field = field, isInput = false, dynamicPortList = output.dynamicPortList });
                    }
                }
            }
            s_portFields.Add(type, result);
            return result;
        }

        internal void ClearConnections()
        {
            foreach (NodePort port in ports)
            {
                port.ClearConnections();
            }
        }

        /// <summary>
        /// Gives a copied node its own ports, with the connections of the original's ports pointed at the copies in map;
        /// connections to nodes outside map are dropped.
        /// </summary>
        internal void CopyPortsFrom(Node original, Dictionary<Node, Node> map)
        {
            ports = new List<NodePort>();
            foreach (NodePort originalPort in original.ports)
            {
                NodePort port = new NodePort(originalPort.fieldName, this, originalPort.IsInput);
                foreach (NodePort.PortConnection connection in originalPort.connections)
                {
                    Node target;
                    if (map != null && connection.node != null && map.TryGetValue(connection.node, out target))
                    {
                        port.connections.Add(new NodePort.PortConnection { node = target, fieldName = connection.fieldName });
                    }
                }
                ports.Add(port);
            }
        }
    }
}
