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
// the graph that lists it. Connections are applied in the graph's OnEnable, once it is read. A port name that is no
// [Input]/[Output] field is skipped with a warning.
using System;
using System.Collections.Generic;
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

        /// <summary>As Unity calls it once the asset is loaded: gives each listed node this graph and connects the saved connections.</summary>
        protected virtual void OnEnable()
        {
            foreach (var node in nodes)
            {
                if (node == null) continue;
                if (node.graph == null) node.graph = this;
                if (string.IsNullOrEmpty(node.name)) node.name = node.GetType().Name;
            }
            foreach (var c in connections)
            {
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
            Debug.LogWarning($"Graph '{name}': node {index} ({node.GetType().Name}) has no port '{portName}'; the connection is skipped.");
            return null;
        }
    }
}
