// Stand-in for xNode's Node: ports built from [Input]/[Output] fields (inherited ones too), dynamic ports, input values pulled through connections.
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>Lets AddNode hand the graph to the node before its OnEnable and Init run, as xNode does.</summary>
        [ThreadStatic] internal static NodeGraph graphHotfix;

        private static readonly Dictionary<Type, List<(FieldInfo field, Attribute attribute)>> _portFields =
            new Dictionary<Type, List<(FieldInfo, Attribute)>>();

        /// <summary>The graph this node belongs to; set by the graph when it is loaded or when it adds the node.</summary>
        [NonSerialized] public NodeGraph graph;

        [NonSerialized] private Dictionary<string, NodePort> _ports;

        /// <summary>Every port, static and dynamic.</summary>
        public IEnumerable<NodePort> Ports => PortDict.Values;
        public IEnumerable<NodePort> Outputs => Ports.Where(p => p.IsOutput);
        public IEnumerable<NodePort> Inputs => Ports.Where(p => p.IsInput);
        public IEnumerable<NodePort> DynamicPorts => Ports.Where(p => p.IsDynamic);
        public IEnumerable<NodePort> DynamicOutputs => Ports.Where(p => p.IsDynamic && p.IsOutput);
        public IEnumerable<NodePort> DynamicInputs => Ports.Where(p => p.IsDynamic && p.IsInput);

        private Dictionary<string, NodePort> PortDict => _ports ??= BuildStaticPorts();

        private Dictionary<string, NodePort> BuildStaticPorts()
        {
            var ports = new Dictionary<string, NodePort>();
            foreach (var (field, attribute) in PortFields(GetType()))
            {
                ports[field.Name] = attribute is InputAttribute input
                    ? new NodePort(field.Name, field.FieldType, NodePort.IO.Input, input.connectionType, input.typeConstraint, false, this)
                    : new NodePort(field.Name, field.FieldType, NodePort.IO.Output, ((OutputAttribute)attribute).connectionType,
                        ((OutputAttribute)attribute).typeConstraint, false, this);
            }
            return ports;
        }

        /// <summary>As Unity calls it when the node is created or loaded: takes the graph from AddNode, then Init.</summary>
        protected void OnEnable()
        {
            if (graphHotfix != null) graph = graphHotfix;
            graphHotfix = null;
            Init();
        }

        /// <summary>Called when the node is created or loaded.</summary>
        protected virtual void Init()
        {
        }

        /// <summary>The value this node sends out through one of its output ports.</summary>
        public virtual object GetValue(NodePort port)
        {
            Debug.LogWarning("No GetValue(NodePort port) override defined for " + GetType());
            return null;
        }

        /// <summary>The port with this name, or null.</summary>
        public NodePort GetPort(string fieldName)
        {
            if (fieldName == null) return null;
            return PortDict.TryGetValue(fieldName, out var port) ? port : null;
        }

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
            return port != null && port.IsInput ? port : null;
        }

        /// <summary>
        /// The value the connected output sends into this input (its node's GetValue), or the fallback when the port is
        /// missing or not connected. As in xNode, a connected value that is not a T gives default(T).
        /// </summary>
        public T GetInputValue<T>(string fieldName, T fallback = default)
        {
            var port = GetPort(fieldName);
            if (port != null && port.IsConnected) return port.GetInputValue<T>();
            return fallback;
        }

        public NodePort AddDynamicInput(Type type, ConnectionType connectionType = ConnectionType.Multiple,
            TypeConstraint typeConstraint = TypeConstraint.None, string fieldName = null)
        {
            return AddDynamicPort(type, NodePort.IO.Input, connectionType, typeConstraint, fieldName);
        }

        public NodePort AddDynamicOutput(Type type, ConnectionType connectionType = ConnectionType.Multiple,
            TypeConstraint typeConstraint = TypeConstraint.None, string fieldName = null)
        {
            return AddDynamicPort(type, NodePort.IO.Output, connectionType, typeConstraint, fieldName);
        }

        /// <summary>Keeps the given name; without one, the first free "dynamicInput_N". An existing name returns that port.</summary>
        private NodePort AddDynamicPort(Type type, NodePort.IO direction, ConnectionType connectionType, TypeConstraint typeConstraint, string fieldName)
        {
            var ports = PortDict;
            if (fieldName == null)
            {
                int i = 0;
                fieldName = "dynamicInput_0";
                while (ports.ContainsKey(fieldName)) fieldName = "dynamicInput_" + (++i);
            }
            else if (ports.TryGetValue(fieldName, out var existing))
            {
                Debug.LogWarning("Port '" + fieldName + "' already exists in " + name, this);
                return existing;
            }
            var port = new NodePort(fieldName, type, direction, connectionType, typeConstraint, true, this);
            ports.Add(fieldName, port);
            return port;
        }

        /// <summary>Disconnects and removes a dynamic port; static ports cannot be removed.</summary>
        public void RemoveDynamicPort(string fieldName)
        {
            var port = GetPort(fieldName);
            if (port == null) throw new ArgumentException("port " + fieldName + " doesn't exist");
            RemoveDynamicPort(port);
        }

        public void RemoveDynamicPort(NodePort port)
        {
            if (port == null) throw new ArgumentNullException(nameof(port));
            if (!port.IsDynamic) throw new ArgumentException("cannot remove static port");
            port.ClearConnections();
            PortDict.Remove(port.fieldName);
        }

        /// <summary>Disconnects every port of this node (both ends).</summary>
        public void ClearConnections()
        {
            foreach (var port in Ports.ToList()) port.ClearConnections();
        }

        /// <summary>The [Input]/[Output] fields of a type and its bases, base fields first; a derived field hides a base one of the same name.</summary>
        internal static List<(FieldInfo field, Attribute attribute)> PortFields(Type type)
        {
            lock (_portFields)
            {
                if (_portFields.TryGetValue(type, out var found)) return found;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(Node); t = t.BaseType) chain.Insert(0, t);
                var byName = new Dictionary<string, int>();
                found = new List<(FieldInfo, Attribute)>();
                foreach (var t in chain)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Attribute attribute = f.GetCustomAttribute<InputAttribute>(false);
                        var output = f.GetCustomAttribute<OutputAttribute>(false);
                        if (attribute != null && output != null)
                        {
                            Debug.LogError("Field " + f.Name + " of type " + t.FullName + " cannot be both input and output.");
                            continue;
                        }
                        attribute ??= output;
                        if (attribute == null) continue;
                        if (byName.TryGetValue(f.Name, out var index)) found[index] = (f, attribute);
                        else
                        {
                            byName[f.Name] = found.Count;
                            found.Add((f, attribute));
                        }
                    }
                }
                _portFields[type] = found;
                return found;
            }
        }

        /// <summary>How many connections a port keeps: any number, or only the latest.</summary>
        public enum ConnectionType
        {
            Multiple,
            Override,
        }

        /// <summary>Which value types may connect (kept on the port; connecting in code does not check it, as in xNode).</summary>
        public enum TypeConstraint
        {
            None,
            Inherited,
            Strict,
            InheritedInverse,
            InheritedAny,
        }

        /// <summary>When the editor would draw the field's own value beside the port (no editor here).</summary>
        public enum ShowBackingValue
        {
            Never,
            Unconnected,
            Always,
        }

        /// <summary>Marks a field as an input port named after the field.</summary>
        [AttributeUsage(AttributeTargets.Field)]
        public class InputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;
            public bool dynamicPortList;
            public TypeConstraint typeConstraint;

            public InputAttribute(ShowBackingValue backingValue = ShowBackingValue.Unconnected, ConnectionType connectionType = ConnectionType.Multiple,
                TypeConstraint typeConstraint = TypeConstraint.None, bool dynamicPortList = false)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
                this.dynamicPortList = dynamicPortList;
                this.typeConstraint = typeConstraint;
            }
        }

        /// <summary>Marks a field as an output port named after the field.</summary>
        [AttributeUsage(AttributeTargets.Field)]
        public class OutputAttribute : Attribute
        {
            public ShowBackingValue backingValue;
            public ConnectionType connectionType;
            public bool dynamicPortList;
            public TypeConstraint typeConstraint;

            public OutputAttribute(ShowBackingValue backingValue = ShowBackingValue.Never, ConnectionType connectionType = ConnectionType.Multiple,
                TypeConstraint typeConstraint = TypeConstraint.None, bool dynamicPortList = false)
            {
                this.backingValue = backingValue;
                this.connectionType = connectionType;
                this.dynamicPortList = dynamicPortList;
                this.typeConstraint = typeConstraint;
            }
        }

        /// <summary>The editor's "create node" menu entry (no editor here).</summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class CreateNodeMenuAttribute : Attribute
        {
            public string menuName;
            public int order;

            public CreateNodeMenuAttribute(string menuName)
            {
                this.menuName = menuName;
                order = 0;
            }

            public CreateNodeMenuAttribute(string menuName, int order)
            {
                this.menuName = menuName;
                this.order = order;
            }
        }

        /// <summary>The node's width in the editor (no editor here).</summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class NodeWidthAttribute : Attribute
        {
            public int width;

            public NodeWidthAttribute(int width)
            {
                this.width = width;
            }
        }
    }
}
