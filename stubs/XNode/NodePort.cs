// Stand-in for xNode's NodePort: one named input or output of a node, its two-way connections and the values pulled through them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XNode
{
    /// <summary>
    /// A port of a <see cref="Node"/>. A connection is kept on both ends: connecting, disconnecting and clearing always
    /// change the other port too. An Override port keeps only its latest connection.
    /// </summary>
    public class NodePort
    {
        public enum IO
        {
            Input,
            Output,
        }

        private readonly string _fieldName;
        private readonly Node _node;
        private readonly IO _direction;
        private readonly Node.ConnectionType _connectionType;
        private readonly Node.TypeConstraint _typeConstraint;
        private readonly bool _dynamic;
        private readonly List<NodePort> _connections = new List<NodePort>();

        internal NodePort(string fieldName, Type type, IO direction, Node.ConnectionType connectionType, Node.TypeConstraint typeConstraint,
            bool dynamic, Node node)
        {
            _fieldName = fieldName;
            ValueType = type;
            _direction = direction;
            _connectionType = connectionType;
            _typeConstraint = typeConstraint;
            _dynamic = dynamic;
            _node = node;
        }

        /// <summary>The port's name: the field's name for a static port, the given name for a dynamic one.</summary>
        public string fieldName => _fieldName;
        public Node node => _node;
        public IO direction => _direction;
        public Node.ConnectionType connectionType => _connectionType;
        public Node.TypeConstraint typeConstraint => _typeConstraint;
        public Type ValueType { get; set; }
        public bool IsInput => _direction == IO.Input;
        public bool IsOutput => _direction == IO.Output;
        public bool IsDynamic => _dynamic;
        public bool IsConnected => _connections.Count != 0;
        public int ConnectionCount => _connections.Count;

        /// <summary>The first connected port, or null.</summary>
        public NodePort Connection => _connections.Count != 0 ? _connections[0] : null;

        public List<NodePort> GetConnections() => new List<NodePort>(_connections);

        public NodePort GetConnection(int i) => i >= 0 && i < _connections.Count ? _connections[i] : null;

        public bool IsConnectedTo(NodePort port) => _connections.Contains(port);

        /// <summary>What this output sends: its node's GetValue(this). An input sends nothing.</summary>
        public object GetOutputValue()
        {
            if (IsInput) return null;
            return _node.GetValue(this);
        }

        /// <summary>The value of the first connected output, or null.</summary>
        public object GetInputValue()
        {
            var connected = Connection;
            return connected == null ? null : connected.GetOutputValue();
        }

        public T GetInputValue<T>()
        {
            return GetInputValue() is T value ? value : default;
        }

        /// <summary>Connects both ends. An input and an output only; already connected pairs are left as they are.</summary>
        public void Connect(NodePort port)
        {
            if (port == null)
            {
                Debug.LogWarning("Cannot connect to null port");
                return;
            }
            if (port == this)
            {
                Debug.LogWarning("Cannot connect port to self.");
                return;
            }
            if (IsConnectedTo(port)) return;
            if (_direction == port._direction)
            {
                Debug.LogWarning("Cannot connect two " + (IsInput ? "input" : "output") + " connections");
                return;
            }
            if (port._connectionType == Node.ConnectionType.Override && port.ConnectionCount != 0) port.ClearConnections();
            if (_connectionType == Node.ConnectionType.Override && ConnectionCount != 0) ClearConnections();
            _connections.Add(port);
            if (!port.IsConnectedTo(this)) port._connections.Add(this);
        }

        /// <summary>Removes the connection on both ends.</summary>
        public void Disconnect(NodePort port)
        {
            if (port == null) return;
            _connections.Remove(port);
            port._connections.Remove(this);
        }

        public void Disconnect(int i)
        {
            Disconnect(GetConnection(i));
        }

        /// <summary>Removes every connection of this port, on both ends.</summary>
        public void ClearConnections()
        {
            while (_connections.Count > 0) Disconnect(_connections[0]);
        }
    }
}
