// Stand-in for xNode's NodeGraph: a ScriptableObject asset that lists its nodes and the connections between their ports.
//
// JSON form of a graph asset (Resources/<path>.json, read with Unity's field rules by the stand-in's Resources loader):
//   {
//     "$type": "BrabeLio.DialogSystem.DialogSystemNodeGraph",
//     "characters": [ ... ],                                  // the graph class's own fields
//     "nodes": [                                              // inline node objects; "$type" names the node class
//       { "$type": "BrabeLio.DialogSystem.DialogSystemStartNode" },
//       { "$type": "BrabeLio.DialogSystem.DialogSystemLabelNode", "characterIndex": 0, "label": { ... } },
//       { "$type": "BrabeLio.DialogSystem.DialogSystemEndNode" }
//     ],
//     "connections": [                                        // node index in "nodes" + port name, output end first
//       { "from": 0, "fromPort": "next", "to": 1, "toPort": "last" },
//       { "from": 1, "fromPort": "next", "to": 2, "toPort": "last" }
//     ]
//   }
// A node string instead of an object is the path of a node asset. Nodes do not write "graph": each node's graph is set to
// the graph that lists it. Connections are applied once, right after the graph is read (or at the latest in its OnEnable).
// A port name that is no [Input]/[Output] field is skipped with a warning, except "<field> <n>" for a field with
// dynamicPortList = true, which becomes that dynamic port (as xNode saves such entries).
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace XNode
{
    /// <summary>A graph of nodes. The nodes are its own; connections live on the ports (see the JSON form above).</summary>
    [Serializable]
    public abstract class NodeGraph : ScriptableObject
    {
        /// <summary>One saved connection: node indices in <see cref="nodes"/> and port names.</summary>
        [Serializable]
        public class ConnectionEntry
        {
            public int from;
            public string fromPort;
            public int to;
            public string toPort;
        }

        /// <summary>All nodes of the graph.</summary>
        public List<Node> nodes = new List<Node>();

        /// <summary>The saved connections, applied once when the graph is loaded.</summary>
        public List<ConnectionEntry> connections = new List<ConnectionEntry>();

        [NonSerialized] private bool _linked;

        /// <summary>Creates a node of this type in the graph (its OnEnable and Init already see the graph).</summary>
        public virtual Node AddNode(Type type)
        {
            Node.graphHotfix = this;
            Node node;
            try
            {
                node = (Node)CreateInstance(type);
            }
            finally
            {
                Node.graphHotfix = null;
            }
            node.graph = this;
            nodes.Add(node);
            return node;
        }

        public T AddNode<T>() where T : Node
        {
            return AddNode(typeof(T)) as T;
        }

        /// <summary>Disconnects the node, takes it out of the graph and destroys it.</summary>
        public virtual void RemoveNode(Node node)
        {
            node.ClearConnections();
            nodes.Remove(node);
            Destroy(node);
        }

        /// <summary>Destroys every node and forgets the saved connections.</summary>
        public virtual void Clear()
        {
            foreach (var node in nodes)
            {
                if (node != null) Destroy(node);
            }
            nodes.Clear();
            connections.Clear();
        }

        /// <summary>As Unity calls it when the asset is created or loaded.</summary>
        protected virtual void OnEnable()
        {
            Link();
        }

        /// <summary>Newtonsoft calls this when it has read the graph, so graphs read straight from JSON are linked too.</summary>
        [OnDeserialized]
        private void OnJsonDeserialized(StreamingContext context)
        {
            Link();
        }

        /// <summary>Gives each listed node this graph and connects the saved connections, once per graph object.</summary>
        private void Link()
        {
            if (_linked) return;
            _linked = true;
            nodes ??= new List<Node>();
            foreach (var node in nodes)
            {
                if (node == null) continue;
                if (node.graph == null) node.graph = this;
                if (string.IsNullOrEmpty(node.name)) node.name = node.GetType().Name;
            }
            if (connections == null) return;
            foreach (var c in connections)
            {
                if (c == null) continue;
                var output = FindPort(c.from, c.fromPort);
                var input = FindPort(c.to, c.toPort);
                if (output != null && input != null) output.Connect(input);
            }
        }

        private NodePort FindPort(int index, string portName)
        {
            var node = index >= 0 && index < nodes.Count ? nodes[index] : null;
            if (node == null)
            {
                Debug.LogWarning($"Graph '{name}': connection names node {index}, which is not in its nodes.");
                return null;
            }
            var port = node.GetPort(portName);
            if (port != null) return port;

            // "<field> <n>": an entry of a dynamic port list, kept as a dynamic port of the field's kind.
            int space = portName?.LastIndexOf(' ') ?? -1;
            if (space > 0 && int.TryParse(portName.Substring(space + 1), out _))
            {
                var listField = portName.Substring(0, space);
                foreach (var (field, attribute) in Node.PortFields(node.GetType()))
                {
                    if (field.Name != listField) continue;
                    if (attribute is Node.InputAttribute input && input.dynamicPortList)
                    {
                        return node.AddDynamicInput(field.FieldType, input.connectionType, input.typeConstraint, portName);
                    }
                    if (attribute is Node.OutputAttribute output && output.dynamicPortList)
                    {
                        return node.AddDynamicOutput(field.FieldType, output.connectionType, output.typeConstraint, portName);
                    }
                }
            }
            Debug.LogWarning($"Graph '{name}': node {index} ({node.GetType().Name}) has no port '{portName}'; the connection is skipped.");
            return null;
        }
    }
}
