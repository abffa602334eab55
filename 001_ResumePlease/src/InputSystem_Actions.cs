// The wrapper Unity's Input System generates from InputSystem_Actions.inputactions: the asset (as JSON) and typed access
// to its maps and actions.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

public partial class @InputSystem_Actions : IInputActionCollection2, IDisposable
{
    /// <summary>
    /// Each wrapper builds its own asset from the JSON, so enabling actions or overriding bindings
    /// on one instance does not affect another.
    /// </summary>
    public InputActionAsset asset { get; }

    public @InputSystem_Actions()
    {
        // Map, action and group names here are looked up by string. Maps are found below, actions
        // by the accessor structs and by GameInputController.FindAction and the saved key
        // bindings, and groups by GameInputController's group constants. Renaming one makes the
        // accessors throw and the saved bindings for it get skipped. Escape is bound to both
        // Cancel and Pause, so one press fires both while both are enabled. Navigate is
        // PassThrough and reports every value change. The Interview map has no actions.
        asset = InputActionAsset.FromJson(@"{
    ""name"": ""InputSystem_Actions"",
    ""maps"": [
        {
            ""name"": ""UI"",
            ""actions"": [
                { ""name"": ""Navigate"", ""type"": ""PassThrough"", ""expectedControlType"": ""Vector2"" },
                { ""name"": ""Submit"", ""type"": ""Button"" },
                { ""name"": ""Cancel"", ""type"": ""Button"" },
                { ""name"": ""Pause"", ""type"": ""Button"" },
                { ""name"": ""NextPage"", ""type"": ""Button"" },
                { ""name"": ""PreviousPage"", ""type"": ""Button"" }
            ],
            ""bindings"": [
                { ""name"": ""WASD"", ""path"": ""2DVector"", ""action"": ""Navigate"", ""isComposite"": true },
                { ""name"": ""up"", ""path"": ""<Keyboard>/upArrow"", ""action"": ""Navigate"", ""groups"": ""Keyboard&Mouse"", ""isPartOfComposite"": true },
                { ""name"": ""down"", ""path"": ""<Keyboard>/downArrow"", ""action"": ""Navigate"", ""groups"": ""Keyboard&Mouse"", ""isPartOfComposite"": true },
                { ""name"": ""left"", ""path"": ""<Keyboard>/leftArrow"", ""action"": ""Navigate"", ""groups"": ""Keyboard&Mouse"", ""isPartOfComposite"": true },
                { ""name"": ""right"", ""path"": ""<Keyboard>/rightArrow"", ""action"": ""Navigate"", ""groups"": ""Keyboard&Mouse"", ""isPartOfComposite"": true },
                { ""path"": ""<Gamepad>/leftStick"", ""action"": ""Navigate"", ""groups"": ""Gamepad"" },
                { ""path"": ""<Keyboard>/enter"", ""action"": ""Submit"", ""groups"": ""Keyboard&Mouse"" },
                { ""path"": ""<Gamepad>/buttonSouth"", ""action"": ""Submit"", ""groups"": ""Gamepad"" },
                { ""path"": ""<Keyboard>/escape"", ""action"": ""Cancel"", ""groups"": ""Keyboard&Mouse"" },
                { ""path"": ""<Gamepad>/buttonEast"", ""action"": ""Cancel"", ""groups"": ""Gamepad"" },
                { ""path"": ""<Keyboard>/escape"", ""action"": ""Pause"", ""groups"": ""Keyboard&Mouse"" },
                { ""path"": ""<Gamepad>/start"", ""action"": ""Pause"", ""groups"": ""Gamepad"" },
                { ""path"": ""<Keyboard>/e"", ""action"": ""NextPage"", ""groups"": ""Keyboard&Mouse"" },
                { ""path"": ""<Gamepad>/rightShoulder"", ""action"": ""NextPage"", ""groups"": ""Gamepad"" },
                { ""path"": ""<Keyboard>/q"", ""action"": ""PreviousPage"", ""groups"": ""Keyboard&Mouse"" },
                { ""path"": ""<Gamepad>/leftShoulder"", ""action"": ""PreviousPage"", ""groups"": ""Gamepad"" }
            ]
        },
        {
            ""name"": ""Interview"",
            ""actions"": [],
            ""bindings"": []
        },
        {
            ""name"": ""Dorm"",
            ""actions"": [
                { ""name"": ""WallpaperSwitch"", ""type"": ""Button"" }
            ],
            ""bindings"": [
                { ""path"": ""<Keyboard>/tab"", ""action"": ""WallpaperSwitch"", ""groups"": ""Keyboard&Mouse"" },
                { ""path"": ""<Gamepad>/buttonNorth"", ""action"": ""WallpaperSwitch"", ""groups"": ""Gamepad"" }
            ]
        }
    ],
    ""controlSchemes"": [
        { ""name"": ""Keyboard&Mouse"", ""bindingGroup"": ""Keyboard&Mouse"", ""devices"": [ { ""devicePath"": ""<Keyboard>"" }, { ""devicePath"": ""<Mouse>"" } ] },
        { ""name"": ""Gamepad"", ""bindingGroup"": ""Gamepad"", ""devices"": [ { ""devicePath"": ""<Gamepad>"" } ] }
    ]
}");
        // throwIfNotFound makes a missing map fail here, in the constructor, rather than at first
        // use.
        m_UI = asset.FindActionMap("UI", throwIfNotFound: true);
        m_Interview = asset.FindActionMap("Interview", throwIfNotFound: true);
        m_Dorm = asset.FindActionMap("Dorm", throwIfNotFound: true);
    }

    public void Dispose()
    {
        // The wrapper's actions cannot be used after the asset is destroyed.
        UnityEngine.Object.Destroy(asset);
    }

    /// <summary>
    /// A mask applies across every map in the asset.
    /// </summary>
    public InputBinding? bindingMask
    {
        get => asset.bindingMask;
        set => asset.bindingMask = value;
    }

    public ReadOnlyArray<InputDevice>? devices
    {
        get => asset.devices;
        set => asset.devices = value;
    }

    public ReadOnlyArray<InputControlScheme> controlSchemes => asset.controlSchemes;

    public bool Contains(InputAction action) => asset.Contains(action);

    public IEnumerator<InputAction> GetEnumerator() => asset.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Enable() => asset.Enable();

    public void Disable() => asset.Disable();

    public IEnumerable<InputBinding> bindings => asset.bindings;

    public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false) => asset.FindAction(actionNameOrId, throwIfNotFound);

    public int FindBinding(InputBinding bindingMask, out InputAction action) => asset.FindBinding(bindingMask, out action);

    private readonly InputActionMap m_UI;
    public struct UIActions
    {
        private readonly @InputSystem_Actions m_Wrapper;
        public UIActions(@InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
        /// <summary>
        /// Looked up by name on each access, not cached. The name must match the JSON above.
        /// </summary>
        public InputAction @Navigate => m_Wrapper.m_UI.FindAction("Navigate", true);
        public InputAction @Submit => m_Wrapper.m_UI.FindAction("Submit", true);
        public InputAction @Cancel => m_Wrapper.m_UI.FindAction("Cancel", true);
        public InputAction @Pause => m_Wrapper.m_UI.FindAction("Pause", true);
        public InputAction @NextPage => m_Wrapper.m_UI.FindAction("NextPage", true);
        public InputAction @PreviousPage => m_Wrapper.m_UI.FindAction("PreviousPage", true);
        public InputActionMap Get() => m_Wrapper.m_UI;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
    }
    /// <summary>
    /// A new struct each access. It only holds the wrapper, so it is cheap to copy.
    /// </summary>
    public UIActions @UI => new UIActions(this);

    private readonly InputActionMap m_Interview;
    public struct InterviewActions
    {
        private readonly @InputSystem_Actions m_Wrapper;
        public InterviewActions(@InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
        public InputActionMap Get() => m_Wrapper.m_Interview;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
    }
    public InterviewActions @Interview => new InterviewActions(this);

    private readonly InputActionMap m_Dorm;
    public struct DormActions
    {
        private readonly @InputSystem_Actions m_Wrapper;
        public DormActions(@InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
        public InputAction @WallpaperSwitch => m_Wrapper.m_Dorm.FindAction("WallpaperSwitch", true);
        public InputActionMap Get() => m_Wrapper.m_Dorm;
        public void Enable() => Get().Enable();
        public void Disable() => Get().Disable();
        public bool enabled => Get().enabled;
    }
    public DormActions @Dorm => new DormActions(this);
}
