// Stand-in for Unity's Input System: InputActionMap, InputActionAsset (read from the .inputactions JSON), its control schemes
// and the collection interface a generated wrapper implements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public interface IInputActionCollection2 : IEnumerable<InputAction>
    {
    }

    /// <summary>A control scheme of an asset and its binding group ("Keyboard&amp;Mouse", "Gamepad").</summary>
    public struct InputControlScheme
    {
        internal InputControlScheme(string name, string bindingGroup)
        {
            this.name = name;
            this.bindingGroup = bindingGroup ?? name;
        }

        public string name { get; }
        public string bindingGroup { get; }
    }

    public sealed class InputActionMap
    {
        internal readonly List<InputAction> _actions = new List<InputAction>();
        internal readonly InputActionAsset _asset;

        internal InputActionMap(string name, InputActionAsset asset)
        {
            this.name = name;
            _asset = asset;
        }

        public string name { get; }
        /// <summary>True when any of its actions is enabled.</summary>
        public bool enabled => _actions.Any(a => a.enabled);

        public void Enable()
        {
            foreach (var action in _actions) action.Enable();
        }

        public void Disable()
        {
            foreach (var action in _actions) action.Disable();
        }

        /// <summary>By name, in any case.</summary>
        public InputAction FindAction(string actionName, bool throwIfNotFound = false)
        {
            var found = _actions.FirstOrDefault(a => string.Equals(a.name, actionName, StringComparison.OrdinalIgnoreCase));
            if (found == null && throwIfNotFound) throw new ArgumentException($"No action '{actionName}' in '{name}'", nameof(actionName));
            return found;
        }
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        private readonly List<InputActionMap> _maps = new List<InputActionMap>();
        private readonly List<InputControlScheme> _schemes = new List<InputControlScheme>();

        /// <summary>When set, the actions read only the bindings it matches.</summary>
        public InputBinding? bindingMask { get; set; }
        /// <summary>When set, the actions read only these devices.</summary>
        public ReadOnlyArray<InputDevice>? devices { get; set; }
        public ReadOnlyArray<InputControlScheme> controlSchemes => _schemes.ToArray();
        public IEnumerable<InputBinding> bindings => this.SelectMany(a => a._bindings);

        /// <summary>Reads the JSON of a .inputactions file (name, maps with actions and bindings, controlSchemes), as the generated wrapper passes it.</summary>
        public static InputActionAsset FromJson(string json)
        {
            var asset = CreateInstance<InputActionAsset>();
            var root = JObject.Parse(json);
            asset.name = (string)root["name"];
            foreach (var mapJson in root["maps"])
            {
                var map = new InputActionMap((string)mapJson["name"], asset);
                asset._maps.Add(map);
                foreach (var actionJson in mapJson["actions"]) map._actions.Add(new InputAction((string)actionJson["name"], map));
                foreach (var b in mapJson["bindings"])
                {
                    map.FindAction((string)b["action"])?._bindings.Add(new InputBinding
                    {
                        name = (string)b["name"],
                        path = (string)b["path"],
                        groups = (string)b["groups"],
                        action = (string)b["action"],
                        isComposite = (bool?)b["isComposite"] ?? false,
                        isPartOfComposite = (bool?)b["isPartOfComposite"] ?? false,
                    });
                }
            }
            foreach (var scheme in root["controlSchemes"]) asset._schemes.Add(new InputControlScheme((string)scheme["name"], (string)scheme["bindingGroup"]));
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

        public bool Contains(InputAction action) => action != null && _maps.Contains(action._map);

        public InputActionMap FindActionMap(string name, bool throwIfNotFound = false)
        {
            var found = _maps.FirstOrDefault(m => string.Equals(m.name, name, StringComparison.OrdinalIgnoreCase));
            if (found == null && throwIfNotFound) throw new ArgumentException($"Cannot find action map '{name}' in '{this.name}'", nameof(name));
            return found;
        }

        /// <summary>The action of that name in the first map that has one.</summary>
        public InputAction FindAction(string actionName, bool throwIfNotFound = false)
        {
            var found = _maps.Select(m => m.FindAction(actionName)).FirstOrDefault(a => a != null);
            if (found == null && throwIfNotFound) throw new ArgumentException($"No action '{actionName}' in '{name}'", nameof(actionName));
            return found;
        }

        /// <summary>The index, counted over all the asset's bindings, of the first one the mask matches, and its action; -1 when none.</summary>
        public int FindBinding(InputBinding mask, out InputAction action)
        {
            int index = 0;
            foreach (var a in this)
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

        public IEnumerator<InputAction> GetEnumerator() => _maps.SelectMany(m => m._actions).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
