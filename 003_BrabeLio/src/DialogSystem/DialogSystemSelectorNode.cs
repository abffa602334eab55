/*
 * Dialogue choice node with four fixed option slots. Each slot has a visibility flag, a label, a
 * skip-label switch and its own output port. GetOptions builds the list of currently visible
 * choices. A slot's flag comes from its input when that input is wired, and from the inspector
 * value otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using BrabeLio.Localization;
using XNode;

namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/对话选择节点")]
    [NodeWidth(300)]
    public class DialogSystemSelectorNode : DialogSystemBaseSelectorNode
    {
        // 输入端口，用于接收数据
        [Input] public Empty last;

        #region option

        /// <summary>
        /// Acts as both the inspector default and the input port that decides whether option 1 is
        /// offered.
        /// </summary>
        [Input] public bool option1;
        public bool skipShowLabel1;
        public FormattableLocalizationLabel optionlabel1;

        // 输出端口，用于发送数据
        [Output] public Empty next1;

        [Input] public bool option2;
        public bool skipShowLabel2;
        public FormattableLocalizationLabel optionlabel2;

        // 输出端口，用于发送数据
        [Output] public Empty next2;

        [Input] public bool option3;
        public bool skipShowLabel3;
        public FormattableLocalizationLabel optionlabel3;

        // 输出端口，用于发送数据
        [Output] public Empty next3;

        [Input] public bool option4;
        public bool skipShowLabel4;
        public FormattableLocalizationLabel optionlabel4;

        // 输出端口，用于发送数据
        [Output] public Empty next4;

        #endregion

        // 获取输入或输出端口的值
        public override object GetValue(NodePort port)
        {
            return null;
        }

        void Reset()
        {
            name = "对话选择节点";
        }


        /// <summary>
        /// Indices stay fixed at 0 to 3 by slot, even when earlier slots are hidden. For example,
        /// with slots 1 and 3 visible, the list holds indices 0 and 2 at positions 0 and 1.
        /// </summary>
        public override List<DialogSystemSelectorOption> GetOptions()
        {
            DialogSystemSelectorOption GetOption(FormattableLocalizationLabel optionlabel, int index, bool skipShowLabel,
                string nextNodePortName)
            {
                return new DialogSystemSelectorOption
                {
                    index = index,
                    label = optionlabel,
                    skipShowLabel = skipShowLabel,
                    nextNodePortName = nextNodePortName
                };
            }

            var options = new List<DialogSystemSelectorOption>();

            var o1 = option1;
            var o2 = option2;
            var o3 = option3;
            var o4 = option4;
            var fallback = false;
            // The wired value replaces the inspector flag only when at least one connection
            // exists; with no connection the serialized flag stands.
            if (GetInputPort("option1").ConnectionCount > 0)
            {
                o1 = GetInputValue("option1", fallback);
            }

            if (GetInputPort("option2").ConnectionCount > 0)
            {
                o2 = GetInputValue("option2", fallback);
            }

            if (GetInputPort("option3").ConnectionCount > 0)
            {
                o3 = GetInputValue("option3", fallback);
            }

            if (GetInputPort("option4").ConnectionCount > 0)
            {
                o4 = GetInputValue("option4", fallback);
            }

            // Slots are added in slot order, and each option carries the name of its own port,
            // next1 to next4, so a pick can be routed to the right output.
            if (o1)
            {
                options.Add(GetOption(optionlabel1, 0, skipShowLabel1, "next1"));
            }

            if (o2)
            {
                options.Add(GetOption(optionlabel2, 1, skipShowLabel2, "next2"));
            }

            if (o3)
            {
                options.Add(GetOption(optionlabel3, 2, skipShowLabel3, "next3"));
            }

            if (o4)
            {
                options.Add(GetOption(optionlabel4, 3, skipShowLabel4, "next4"));
            }

            return options;
        }
    }
}
