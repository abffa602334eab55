using BrabeLio.DialogSystem;
using UnityEngine;
using XNode;

namespace ResumePlease.UI.CGPanel
{
    /// <summary>
    /// 切换CG图：节点本身不做事，结局对话界面在进入节点时换图
    /// </summary>
    [CreateNodeMenu("CG/Action/切换CG")]
    public class SwitchCGSpriteActionNode : DialogSystemActionNode
    {
        public Sprite cgSprite;

        /// <summary>
        /// Does nothing. The ending dialog panel reads cgSprite when it enters this node.
        /// </summary>
        public override void DoAction()
        {
        }
    }
}
