// Stand-in for xNode's NodePort: one named input or output of a node and its two-way connections.
using System.Collections.Generic;

namespace XNode
{
    /// <summary>
    /// A port of a <see cref="Node"/>. A connection is kept on both ends: connecting and clearing always change the other
    /// port too.
    /// </summary>
    public class NodePort
    {
        private readonly List<NodePort> _connections = new List<NodePort>();

        internal NodePort(string fieldName, bool isOutput, Node node)
        {
            this.fieldName = fieldName;
            IsOutput = isOutput;
            this.node = node;
        }

        /// <summary>The port's name: the field's name for a static port, the given name for a dynamic one.</summary>
        public string fieldName { get; }
        public Node node { get; }
        internal bool IsOutput { get; }
        public bool IsConnected => _connections.Count != 0;
        public int ConnectionCount => _connections.Count;

        /// <summary>The first connected port, or null.</summary>
        public NodePort Connection => _connections.Count != 0 ? _connections[0] : null;

        /// <summary>Connects both ends; already connected pairs are left as they are.</summary>
        public void Connect(NodePort port)
        {
            if (_connections.Contains(port)) return;
            _connections.Add(port);
            port._connections.Add(this);
        }

        /// <summary>Removes every connection of this port, on both ends.</summary>
        public void ClearConnections()
        {
            foreach (var port in _connections) port._connections.Remove(this);
            _connections.Clear();
        }
    }
}
