// Stand-in for Unity's Input System: InputBinding, one binding of an action (path, override, groups, composite parts), also used as a mask.
using System;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public struct InputBinding
    {
        public const char Separator = ';';

        [Flags]
        public enum DisplayStringOptions
        {
            DontUseShortDisplayNames = 1 << 0,
            DontOmitDevice = 1 << 1,
            DontIncludeInteractions = 1 << 2,
            IgnoreBindingOverrides = 1 << 3,
        }

        public InputBinding(string path, string action = null, string groups = null, string processors = null, string interactions = null, string name = null)
        {
            this.path = path;
            this.action = action;
            this.groups = groups;
            this.processors = processors;
            this.interactions = interactions;
            this.name = name;
            overridePath = null;
            id = default;
            isComposite = false;
            isPartOfComposite = false;
        }

        public string name { get; set; }
        public Guid id { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string interactions { get; set; }
        public string processors { get; set; }
        /// <summary>The binding groups (control schemes) it belongs to, ';'-separated: ";Keyboard&amp;Mouse".</summary>
        public string groups { get; set; }
        /// <summary>The name of the action it belongs to (in an asset's JSON, and in masks).</summary>
        public string action { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
        public string effectivePath => overridePath ?? path;
        public bool hasOverrides => overridePath != null;

        public static InputBinding MaskByGroup(string group) => new InputBinding { groups = group };

        public static InputBinding MaskByGroups(params string[] groups) => new InputBinding { groups = string.Join(Separator.ToString(), groups) };

        public string ToDisplayString(DisplayStringOptions options = 0, InputControl control = null)
        {
            var path = (options & DisplayStringOptions.IgnoreBindingOverrides) != 0 ? this.path : effectivePath;
            var readable = InputControlPath.HumanReadableStringOptions.None;
            if ((options & DisplayStringOptions.DontOmitDevice) == 0) readable |= InputControlPath.HumanReadableStringOptions.OmitDevice;
            if ((options & DisplayStringOptions.DontUseShortDisplayNames) == 0) readable |= InputControlPath.HumanReadableStringOptions.UseShortNames;
            return InputControlPath.ToHumanReadableString(path, readable, control);
        }

        /// <summary>Whether this binding, used as a mask, matches the given binding: every field set in the mask must match.</summary>
        internal bool Matches(InputBinding binding)
        {
            if (name != null && !string.Equals(name, binding.name, StringComparison.OrdinalIgnoreCase)) return false;
            if (id != Guid.Empty && id != binding.id) return false;
            if (action != null && !string.Equals(action, binding.action, StringComparison.OrdinalIgnoreCase)) return false;
            if (path != null && !string.Equals(path, binding.path, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(path, binding.effectivePath, StringComparison.OrdinalIgnoreCase)) return false;
            if (groups != null)
            {
                var wanted = Split(groups);
                if (wanted.Length > 0 && !Split(binding.groups).Any(g => wanted.Contains(g, StringComparer.OrdinalIgnoreCase))) return false;
            }
            return true;
        }

        private static string[] Split(string groups) =>
            (groups ?? "").Split(Separator).Where(g => g.Length > 0).ToArray();

        public override string ToString()
        {
            var text = isComposite ? $"{name}:{path}" : isPartOfComposite ? $"{name}:{effectivePath}" : effectivePath;
            return action != null ? $"{action}:{text}" : text ?? "";
        }
    }
}
