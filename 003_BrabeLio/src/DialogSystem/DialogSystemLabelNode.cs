/*
 * Node that shows one line of dialog. On entry it packs its inspector fields into a new
 * DialogTextConfig and passes it to the DialogSystemManager's PlayLabel. It can also look up
 * speakers in the owning DialogSystemNodeGraph's character list.
 */
using System.Collections.Generic;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio.Localization;
using XNode;

namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/对话节点")]
    [NodeWidth(250)]
    public class DialogSystemLabelNode : DialogSystemNode
    {
        /// <summary>
        /// Matched against the index of entries in the graph's characters list; -1 is the default.
        /// </summary>
        public int characterIndex = -1;
        public FormattableLocalizationLabel label;
        public bool autoNext;
        public float time = 0.5f;
        public bool changeCharacterHeadImage;
        public Sprite headImage;
        [Input] public Empty last;
        [Output(dynamicPortList = true)] public Empty next;
        /// <summary>
        /// Virtual so subclasses can build a different config; time becomes nextTime, and objParams
        /// is left unset.
        /// </summary>
        protected virtual DialogTextConfig GetDialogTextConfig()
        {
            return new()
            {
                characterIndex = characterIndex,
                label = label,
                autoNext = autoNext,
                nextTime = time,
                changeCharacterHeadImage = changeCharacterHeadImage,
                headImage = headImage,
            };
        }
        public override object GetValue(NodePort port)
        {
            return null;
        }
        void Reset()
        {
            name = "对话节点";
        }
        public override void OnEnter()
        {
            base.OnEnter();
            SingletonEntity<DialogSystemManager>.Instance.PlayLabel(GetDialogTextConfig());
        }
        public XDDialogSystemCharacterConfig GetCharacter()
        {
            // Returns null when no character has a matching index.
            return ((graph as DialogSystemNodeGraph).characters.Find(item => item.index == characterIndex));
        }
        public List<XDDialogSystemCharacterConfig> GetCharacters()
        {
            return (graph as DialogSystemNodeGraph).characters;
        }

    }
}
