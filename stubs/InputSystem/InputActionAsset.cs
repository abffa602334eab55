// Stand-in for Unity's Input System: InputActionMap, InputActionAsset (built in code or read from the .inputactions JSON), control schemes and the collection interfaces a generated wrapper implements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public interface IInputActionCollection : IEnumerable<InputAction>
    {
        InputBinding? bindingMask { get; set; }
        ReadOnlyArray<InputDevice>? devices { get; set; }
        ReadOnlyArray<InputControlScheme> controlSchemes { get; }
        bool Contains(InputAction action);
        void Enable();
        void Disable();
    }

    public interface IInputActionCollection2 : IInputActionCollection
    {
        IEnumerable<InputBinding> bindings { get; }
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
        int FindBinding(InputBinding mask, out InputAction action);
    }

    /// <summary>A control scheme of an asset: its binding group ("Keyboard&amp;Mouse", "Gamepad") and the devices it asks for.</summary>
    public struct InputControlScheme
    {
        public InputControlScheme(string name, IEnumerable<DeviceRequirement> devices = null, string bindingGroup = null)
        {
            this.name = name;
            this.bindingGroup = bindingGroup ?? name;
            deviceRequirements = (devices ?? Enumerable.Empty<DeviceRequirement>()).ToArray();
        }

        public string name { get; }
        public string bindingGroup { get; }
        public ReadOnlyArray<DeviceRequirement> deviceRequirements { get; }

        public struct DeviceRequirement
        {
            public string controlPath { get; set; }
            public bool isOptional { get; set; }
            public bool isOR { get; set; }
        }

        public override string ToString() => name;
    }

    public sealed class InputActionMap : IInputActionCollection2, IDisposable
    {
        internal readonly List<InputAction> _actions = new List<InputAction>();
        internal InputActionAsset _asset;

        public InputActionMap(string name = null)
        {
            this.name = name;
            id = Guid.NewGuid();
        }

        public string name { get; }
        public Guid id { get; internal set; }
        public InputActionAsset asset => _asset;
        public ReadOnlyArray<InputAction> actions => _actions.ToArray();
        public IEnumerable<InputBinding> bindings => _actions.SelectMany(a => a._bindings);
        public ReadOnlyArray<InputControlScheme> controlSchemes => _asset != null ? _asset.controlSchemes : new InputControlScheme[0];
        /// <summary>True when any of its actions is enabled.</summary>
        public bool enabled => _actions.Any(a => a.enabled);
        public InputBinding? bindingMask { get; set; }
        public ReadOnlyArray<InputDevice>? devices { get; set; }
        internal InputBinding? effectiveBindingMask => bindingMask ?? _asset?.bindingMask;
        internal ReadOnlyArray<InputDevice>? effectiveDevices => devices ?? _asset?.devices;

        public InputAction this[string actionNameOrId] =>
            FindAction(actionNameOrId) ?? throw new KeyNotFoundException($"Cannot find action '{actionNameOrId}' in '{this}'");

        public void Enable()
        {
            foreach (var action in _actions) action.Enable();
        }

        public void Disable()
        {
            foreach (var action in _actions) action.Disable();
        }

        public bool Contains(InputAction action) => action != null && action._map == this;

        /// <summary>By name (any case) or by id ("{guid}" or "guid").</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            if (actionNameOrId == null) throw new ArgumentNullException(nameof(actionNameOrId));
            var found = _actions.FirstOrDefault(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase))
                ?? (Guid.TryParse(actionNameOrId, out var guid) ? _actions.FirstOrDefault(a => a.id == guid) : null);
            if (found == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{this}'", nameof(actionNameOrId));
            return found;
        }

        public int FindBinding(InputBinding mask, out InputAction action)
        {
            int index = 0;
            foreach (var a in _actions)
            {
                foreach (var b in a._bindings)
                {
                    if (mask.Matches(b))
                    {
                        action = a;
                        return index;
                    }
                    index++;
                }
            }
            action = null;
            return -1;
        }

        public IEnumerator<InputAction> GetEnumerator() => _actions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() => Disable();

        public override string ToString() => _asset != null ? $"{_asset.name}:{name}" : name ?? "<Unnamed>";
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        internal readonly List<InputActionMap> _maps = new List<InputActionMap>();
        internal readonly List<InputControlScheme> _schemes = new List<InputControlScheme>();

        public ReadOnlyArray<InputActionMap> actionMaps => _maps.ToArray();
        public ReadOnlyArray<InputControlScheme> controlSchemes => _schemes.ToArray();
        public IEnumerable<InputBinding> bindings => _maps.SelectMany(m => m.bindings);
        public bool enabled => _maps.Any(m => m.enabled);
        public InputBinding? bindingMask { get; set; }
        public ReadOnlyArray<InputDevice>? devices { get; set; }

        public InputAction this[string actionNameOrId] =>
            FindAction(actionNameOrId) ?? throw new KeyNotFoundException($"Cannot find action '{actionNameOrId}' in '{this}'");

        /// <summary>Reads the JSON of a .inputactions file (name, maps with actions and bindings, controlSchemes), as the generated wrapper passes it.</summary>
        public static InputActionAsset FromJson(string json)
        {
            var asset = CreateInstance<InputActionAsset>();
            var root = JObject.Parse(json);
            asset.name = (string)root["name"] ?? "";
            foreach (var mapJson in root["maps"] ?? new JArray())
            {
                var map = asset.AddActionMap((string)mapJson["name"]);
                if (Guid.TryParse((string)mapJson["id"], out var mapId)) map.id = mapId;
                foreach (var actionJson in mapJson["actions"] ?? new JArray())
                {
                    Enum.TryParse((string)actionJson["type"] ?? "Value", true, out InputActionType type);
                    var action = map.AddAction((string)actionJson["name"], type, null, (string)actionJson["interactions"], (string)actionJson["processors"], null,
                        (string)actionJson["expectedControlType"]);
                    if (Guid.TryParse((string)actionJson["id"], out var actionId)) action.id = actionId;
                }
                foreach (var bindingJson in mapJson["bindings"] ?? new JArray())
                {
                    var action = map.FindAction((string)bindingJson["action"] ?? "");
                    if (action == null) continue;
                    var binding = new InputBinding((string)bindingJson["path"], null, (string)bindingJson["groups"], (string)bindingJson["processors"],
                        (string)bindingJson["interactions"], (string)bindingJson["name"])
                    {
                        isComposite = (bool?)bindingJson["isComposite"] ?? false,
                        isPartOfComposite = (bool?)bindingJson["isPartOfComposite"] ?? false,
                    };
                    if (Guid.TryParse((string)bindingJson["id"], out var bindingId)) binding.id = bindingId;
                    action.AddBinding(binding);
                }
            }
            foreach (var schemeJson in root["controlSchemes"] ?? new JArray())
            {
                var requirements = (schemeJson["devices"] ?? new JArray()).Select(d => new InputControlScheme.DeviceRequirement
                {
                    controlPath = (string)d["devicePath"],
                    isOptional = (bool?)d["isOptional"] ?? false,
                    isOR = (bool?)d["isOR"] ?? false,
                });
                asset._schemes.Add(new InputControlScheme((string)schemeJson["name"], requirements, (string)schemeJson["bindingGroup"]));
            }
            return asset;
        }

        public void Enable()
        {
            foreach (var map in _maps) map.Enable();
        }

        public void Disable()
        {
            foreach (var map in _maps) map.Disable();
        }

        public bool Contains(InputAction action) => action?._map != null && action._map._asset == this;

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            if (nameOrId == null) throw new ArgumentNullException(nameof(nameOrId));
            var found = _maps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase))
                ?? (Guid.TryParse(nameOrId, out var guid) ? _maps.FirstOrDefault(m => m.id == guid) : null);
            if (found == null && throwIfNotFound) throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{this}'", nameof(nameOrId));
            return found;
        }

        /// <summary>"Action" (first map that has it), "Map/Action", or an action id.</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            if (actionNameOrId == null) throw new ArgumentNullException(nameof(actionNameOrId));
            InputAction found = null;
            int slash = actionNameOrId.IndexOf('/');
            if (slash > 0)
            {
                found = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            }
            if (found == null)
            {
                found = _maps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
            }
            if (found == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{this}'", nameof(actionNameOrId));
            return found;
        }

        public int FindBinding(InputBinding mask, out InputAction action)
        {
            int offset = 0;
            foreach (var map in _maps)
            {
                int index = map.FindBinding(mask, out action);
                if (index >= 0) return offset + index;
                offset += map.bindings.Count();
            }
            action = null;
            return -1;
        }

        public int FindControlSchemeIndex(string name) =>
            _schemes.FindIndex(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));

        public InputControlScheme? FindControlScheme(string name)
        {
            int index = FindControlSchemeIndex(name);
            return index < 0 ? (InputControlScheme?)null : _schemes[index];
        }

        public IEnumerator<InputAction> GetEnumerator() => _maps.SelectMany(m => m._actions).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void OnDestroy() => Disable();
    }

    /// <summary>Building maps, actions and bindings in code.</summary>
    public static class InputActionSetupExtensions
    {
        public static InputActionMap AddActionMap(this InputActionAsset asset, string name)
        {
            if (asset.FindActionMap(name) != null) throw new InvalidOperationException($"An action map called '{name}' already exists in the asset");
            var map = new InputActionMap(name) { _asset = asset };
            asset._maps.Add(map);
            return map;
        }

        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = default, string binding = null,
            string interactions = null, string processors = null, string groups = null, string expectedControlType = null)
        {
            if (map.FindAction(name) != null) throw new InvalidOperationException($"Cannot add action with duplicate name '{name}' to set '{map.name}'");
            var action = new InputAction(name, type, null, interactions, processors, expectedControlType) { _map = map };
            map._actions.Add(action);
            if (binding != null) action.AddBinding(new InputBinding(binding, name, groups));
            return action;
        }

        public static BindingSyntax AddBinding(this InputAction action, string path, string interactions = null, string processors = null, string groups = null)
        {
            action.AddBinding(new InputBinding(path, action.name, groups, processors, interactions));
            return new BindingSyntax(action, action._bindings.Count - 1);
        }

        /// <summary>A composite ("2DVector", "Dpad", "1DAxis", "OneModifier"); its parts are added with <see cref="CompositeSyntax.With"/>.</summary>
        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite, string interactions = null, string processors = null)
        {
            action.AddBinding(new InputBinding(composite, action.name, null, processors, interactions, composite) { isComposite = true });
            return new CompositeSyntax(action);
        }

        public struct BindingSyntax
        {
            private readonly InputAction _action;
            private readonly int _index;

            internal BindingSyntax(InputAction action, int index)
            {
                _action = action;
                _index = index;
            }

            public BindingSyntax WithGroup(string group)
            {
                var b = _action._bindings[_index];
                b.groups = string.IsNullOrEmpty(b.groups) ? group : b.groups + InputBinding.Separator + group;
                _action.SetBinding(_index, b);
                return this;
            }

            public BindingSyntax WithName(string name)
            {
                var b = _action._bindings[_index];
                b.name = name;
                _action.SetBinding(_index, b);
                return this;
            }
        }

        public struct CompositeSyntax
        {
            private readonly InputAction _action;

            internal CompositeSyntax(InputAction action)
            {
                _action = action;
            }

            public CompositeSyntax With(string name, string binding, string groups = null, string processors = null)
            {
                _action.AddBinding(new InputBinding(binding, _action.name, groups, processors, null, name) { isPartOfComposite = true });
                return this;
            }
        }
    }
}
