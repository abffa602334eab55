/*
 * Entry node of a dialogue graph. It has only a next port, and the manager enters it first and
 * moves on from it at once.
 */
using UnityEngine;
using BrabeLio.Localization;
using XNode;

namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/对话开始节点")]
    [NodeWidth(250)]
    public class DialogSystemStartNode : DialogSystemNode
    {
        // 输出端口，用于发送数据
        [Output] public Empty next;


        // 获取输入或输出端口的值
        public override object GetValue(NodePort port)
        {
            return null;
        }

        void Reset()
        {
            name = "对话开始节点";
        }
    }
}
