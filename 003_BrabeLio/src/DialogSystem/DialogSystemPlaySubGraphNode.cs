/*
 * Plays another dialogue graph inline. On entry it rewires temporary dynamic ports, so this node
 * leads into the nodes after the sub-graph's start, and the nodes before the sub-graph's end lead
 * to this node's successor. It then asks the manager to advance, which follows the spliced path.
 */
using System;
using GardeRen.Core.Singletons;
using XNode;

namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/播放子对话")]
    [NodeWidth(250)]
    public class DialogSystemPlaySubGraphNode : DialogSystemNode
    {
        // 输入端口，用于接收数据
        [Input] public Empty last;

        [Input] public DialogSystemNodeGraph subGraph;

        // 输出端口，用于发送数据
        [Output] public Empty next;

        void Reset()
        {
            name = "子对话节点";
        }

        // 获取输入或输出端口的值
        public override object GetValue(NodePort port)
        {
            return null;
        }


        public override void OnEnter()
        {
            base.OnEnter();


            // A graph set in the field takes priority over one supplied through the input
            // connection.
            var graph = subGraph ?? GetInputValue<DialogSystemNodeGraph>("subGraph");
            
            // If next is not wired, Connection is null, nextNode becomes null, and the node throws
            // before touching any ports.
            var nextNode = GetOutputPort("next").Connection?.node as DialogSystemNode;
            if (nextNode == null)
            {
                throw new Exception($"没有连接next端口");
            }


            // Links left from an earlier play of this node are dropped before the new links are
            // made.
            var startNextPort = AddTempDynamicNext();
            var subGraphEndLastPort = (nextNode!).AddTempDynamicLast();
            startNextPort.ClearConnections();
            subGraphEndLastPort.ClearConnections();

            if (nextNode is DialogSystemNode)
            {
                graph.GetStartEndNode(out var subGraphStart, out var subGraphEnd);

                foreach (var node in graph.nodes)
                {
                    var dNode = node as DialogSystemNode;
                    if (dNode == null)
                    {
                        continue;
                    }

                    var nextPort = dNode.GetNextNodePort();
                    var lastPort = dNode.GetLastNodePort();

                    // Nodes that led into the sub-graph's end now lead to this node's next node
                    // instead; nodes after its start are reached from this node. A single node
                    // between start and end gets both links.
                    if (nextPort != null &&
                        nextPort.IsConnected &&
                        nextPort.Connection.node == subGraphEnd)
                    {
                        dNode.AddTempDynamicNext().Connect(subGraphEndLastPort);
                    }
                    if (lastPort != null &&
                        lastPort.IsConnected &&
                        lastPort.Connection.node == subGraphStart)
                    {
                        dNode.AddTempDynamicLast().Connect(startNextPort);
                    }
                }

                // If the sub-graph's start links straight to its end, nothing is spliced, and Next
                // falls back to the fixed next port and goes directly to the successor.
                SingletonEntity<DialogSystemManager>.Instance.Next();
            }
            else
            {
                throw new Exception($"next端口连接的不是DialogSystemNode");
            }
        }
    }
}
