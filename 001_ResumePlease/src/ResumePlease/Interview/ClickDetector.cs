using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.UI.Interview.Components;

namespace ResumePlease.Interview
{
    /// <summary>
    /// 可以被选中来质询的东西：材料字段、招聘要求、可质询的回答
    /// </summary>
    public interface ICanSelectField
    {
        void Select();

        void DeSelect();
    }

    /// <summary>
    /// 选中：最多两个字段、一条要求，或一句回答（选回答时清掉字段和要求，反之亦然）
    /// </summary>
    public class ClickDetector
    {
        private readonly List<ICanSelectField> _selected = new List<ICanSelectField>();
        private bool _enable = true;

        public IReadOnlyList<ICanSelectField> Selected => _selected;

        /// <summary>
        /// Fields in the order they were selected, zero to two of them.
        /// </summary>
        public IDocumentField[] Fields => _selected.OfType<DocumentFieldUIComponent>().Select(item => item.Field).ToArray();

        public BaseRequirement Requirement => _selected.OfType<RequirementUIComponent>().Select(item => item.requirement).FirstOrDefault();

        public ConversationBubbleUIComponent Answer => _selected.OfType<ConversationBubbleUIComponent>().FirstOrDefault();

        public void SetEnable(bool enable)
        {
            _enable = enable;
            // Disabling also drops the current selection, so nothing stays highlighted while input
            // is off.
            if (!enable) Clear();
        }

        public void Select(ICanSelectField field)
        {
            if (!_enable) return;
            // Clicking an already selected item toggles it off and stops there.
            if (_selected.Remove(field))
            {
                field.DeSelect();
                return;
            }
            // An answer can't be combined with fields or a requirement: picking one kind clears
            // the other.
            if (field is ConversationBubbleUIComponent) Clear();
            else DeSelectAll(item => item is ConversationBubbleUIComponent);
            if (field is DocumentFieldUIComponent)
            {
                var fields = _selected.OfType<DocumentFieldUIComponent>().ToList();
                // Keeps at most two fields. Before a third is added, fields[0], the oldest, is
                // dropped.
                if (fields.Count >= 2) DeSelectAll(item => item == fields[0]);
            }
            // Only one requirement at a time; a new one replaces the old.
            if (field is RequirementUIComponent) DeSelectAll(item => item is RequirementUIComponent);
            _selected.Add(field);
            field.Select();
        }

        private void DeSelectAll(System.Predicate<ICanSelectField> match)
        {
            // Iterates a FindAll copy, so removing from _selected inside the loop is allowed.
            foreach (var item in _selected.FindAll(match))
            {
                _selected.Remove(item);
                item.DeSelect();
            }
        }

        public void Clear()
        {
            DeSelectAll(_ => true);
        }
    }
}
