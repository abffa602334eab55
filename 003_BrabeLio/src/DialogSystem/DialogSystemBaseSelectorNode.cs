/*
 * Defines a choice node. On entry it rebuilds its option list from the subclass's GetOptions,
 * clears any earlier choice and hands the options to the DialogSystemManager to show. A later
 * SelectOption call records the chosen option's index value, and GetNextNodePort then follows the
 * output port named by that option.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio.Localization;
using XNode;

namespace BrabeLio.DialogSystem
{
    [System.Serializable]
    public class DialogSystemSelectorOption
    {
        public int index;
        public FormattableLocalizationLabel label;
        public bool skipShowLabel;
        public string nextNodePortName;
    }
    public abstract class DialogSystemBaseSelectorNode : DialogSystemNode
    {
        protected List<DialogSystemSelectorOption> options = new();
        /// <summary>
        /// -1 means no choice yet; the field is not serialized, so a choice is never saved into the
        /// asset.
        /// </summary>
        [System.NonSerialized]
        protected int selectedIndex = -1;

        public abstract List<DialogSystemSelectorOption> GetOptions();
        /// <summary>
        /// Takes an option's index field, not its list position: with options indexed 2 and 5,
        /// SelectOption(5) picks the second entry.
        /// </summary>
        public void SelectOption(int index)
        {
            selectedIndex = index;
        }
        void AddOption(FormattableLocalizationLabel optionlabel, int index)
        {
            DialogSystemSelectorOption newOption = new()
            {
                index = index,
                label = optionlabel,
            };
            options.Add(newOption);
        }
        public DialogSystemSelectorOption GetOptionByListIndex(int index)
        {
            if (index < 0 || index >= options.Count)
            {
                throw new System.Exception($"选项索引 {index} 越界");
            }
            return options[index];
        }
        /// <summary>
        /// Searches by the index field and throws if no option in the current list carries it, for
        /// example after OnEnter has rebuilt the list.
        /// </summary>
        public DialogSystemSelectorOption GetOption(int index)
        {
            var option = options.Find(item => item.index == index);
            if (option == null)
            {
                throw new System.Exception($"{index} 选项未激活 却被访问");
            }
            return option;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            selectedIndex = -1;
            options = GetOptions();
            SingletonEntity<DialogSystemManager>.Instance.PlaySelector(options);

        }
        public override NodePort GetNextNodePort()
        {
            if (selectedIndex == -1)
            {
                return null;
            }
            return GetOutputPort(GetOption(selectedIndex).nextNodePortName);
        }

    }
}
