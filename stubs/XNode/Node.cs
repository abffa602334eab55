// Stand-in for xNode's Node: ports built from [Input]/[Output] fields (inherited ones too), dynamic ports, input values pulled through connections.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace XNode
{
    /// <summary>
    /// A node of a <see cref="NodeGraph"/>. Its static ports are built on first use from the fields that carry
    /// <see cref="InputAttribute"/> or <see cref="OutputAttribute"/> (the port is named after the field), so nodes made by
    /// ScriptableObject.CreateInstance and nodes read from JSON both get them. Ports and connections are run-time state;
    /// a graph asset lists its connections itself (see NodeGraph).
    /// </summary>
    [Serializable]
    public abstract class Node : ScriptableObject
    {
        /// <summary>The graph this node belongs to; set by the graph when it is loaded.</summary>
        [NonSerialized] public NodeGraph graph;

        [NonSerialized] private Dictionary<string, NodePort> _ports;

        private Dictionary<string, NodePort> Ports => _ports ??= BuildStaticPorts();

        /// <summary>The [Input]/[Output] fields of this type and its bases; a derived field hides a base one of the same name.</summary>
        private Dictionary<string, NodePort> BuildStaticPorts()
        {
            var ports = new Dictionary<string, NodePort>();
            for (var t = GetType(); t != typeof(Node); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (ports.ContainsKey(f.Name)) continue;
                    if (f.IsDefined(typeof(InputAttribute), false)) ports[f.Name] = new NodePort(f.Name, false, this);
                    else if (f.IsDefined(typeof(OutputAttribute), false)) ports[f.Name] = new NodePort(f.Name, true, this);
                }
            }
            return ports;
        }

        /// <summary>The value this node sends out through one of its output ports.</summary>
        public virtual object GetValue(NodePort port) => null;

        /// <summary>The port with this name, or null.</summary>
        internal NodePort GetPort(string fieldName) => fieldName != null && Ports.TryGetValue(fieldName, out var port) ? port : null;

        /// <summary>The output port with this name, or null.</summary>
        public NodePort GetOutputPort(string fieldName)
        {
            var port = GetPort(fieldName);
            return port != null && port.IsOutput ? port : null;
        }

        /// <summary>The input port with this name, or null.</summary>
        public NodePort GetInputPort(string fieldName)
        {
            var port = GetPort(fieldName);
            return port != null && !port.IsOutput ? port : null;
        }

        /// <summary>
        /// The value the connected output sends into this input (its node's GetValue), or the fallback when the port is
        /// missing or not connected. As in xNode, a connected value that is not a T gives default(T).
        /// </summary>
        public T GetInputValue<T>(string fieldName, T fallback = default)
        {
            var connection = GetPort(fieldName)?.Connection;
            if (connection == null) return fallback;
            return connection.node.GetValue(connection) is T value ? value : default;
        }

        public NodePort AddDynamicInput(Type type, ConnectionType connectionType, TypeConstraint typeConstraint, string fieldName) =>
            AddDynamicPort(false, fieldName);

        public NodePort AddDynamicOutput(Type type, ConnectionType connectionType, TypeConstraint typeConstraint, string fieldName) =>
            AddDynamicPort(true, fieldName);

        private NodePort AddDynamicPort(bool isOutput, string fieldName)
        {
            var port = new NodePort(fieldName, isOutput, this);
            Ports.Add(fieldName, port);
            return port;
        }

        /// <summary>How many connections a port keeps.</summary>
        public enum ConnectionType
        {
            Multiple,
        }

        /// <summary>Which value types may connect (connecting in code does not check it, as in xNode).</summary>
        public enum TypeConstraint
        {
            None,
        }

        /// <summary>Marks a field as an input port named after the field.</summary>
        [AttributeUsage(AttributeTargets.Field)]
        public class InputAttribute : Attribute
        {
        }

        /// <summary>Marks a field as an output port named after the field.</summary>
        [AttributeUsage(AttributeTargets.Field)]
        public class OutputAttribute : Attribute
        {
            /// <summary>The editor's list of numbered ports for the field (no editor here).</summary>
            public bool dynamicPortList;
        }

        /// <summary>The editor's "create node" menu entry (no editor here).</summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class CreateNodeMenuAttribute : Attribute
        {
            public CreateNodeMenuAttribute(string menuName)
            {
            }
        }

        /// <summary>The node's width in the editor (no editor here).</summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class NodeWidthAttribute : Attribute
        {
            public NodeWidthAttribute(int width)
            {
            }
        }
    }
}
