using System;
using System.Collections.Generic;
using System.Linq;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace GardeRen.UI
{
    /// <summary>
    /// 面板栈：压入新面板时退出当前栈顶，弹出时重新进入下面的面板；全局面板不进栈，也不会被DisposeAllPanel销毁
    /// </summary>
    public abstract class BaseUIManager<PanelEnum, PanelType, T> : SingletonEntity<T>
        where PanelEnum : Enum where PanelType : class, BasePanel<PanelEnum> where T : Entity
    {
        private readonly List<PanelType> _stack = new List<PanelType>();
        private readonly Dictionary<PanelEnum, PanelType> _panels = new Dictionary<PanelEnum, PanelType>();
        private readonly Dictionary<PanelEnum, PanelType> _globalPanels = new Dictionary<PanelEnum, PanelType>();

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
        }

        /// <summary>
        /// Creates the panel and its canvas holder; the manager then sets its type and starts it.
        /// </summary>
        protected abstract PanelType GenerateNewPanel(PanelEnum panelEnum);

        /// <summary>
        /// A panel whose objects were destroyed (a scene load) or that was disposed counts as gone.
        /// </summary>
        private static bool IsAlive(PanelType panel)
        {
            // A panel that is null or disposed is gone whether or not it is a Unity object.
            if (panel == null || panel.IsDispose) return false;
            // A destroyed Unity object tests false, so panels lost in a scene load count as gone.
            return !(panel is UnityEngine.Object unityObject) || unityObject;
        }

        private void Prune()
        {
            // Every stack read prunes first, so a dead panel is never exited or re-entered.
            _stack.RemoveAll(panel => !IsAlive(panel));
        }

        private PanelType CreatePanel(PanelEnum panelEnum)
        {
            var panel = GenerateNewPanel(panelEnum);
            panel.PanelType = panelEnum;
            panel.OnStart();
            return panel;
        }

        public virtual PanelType PushPanel(PanelEnum panelEnum, params object[] list)
        {
            Prune();
            // Each enum value keeps one panel for reuse; a missing, disposed or destroyed one is
            // created again.
            if (!_panels.TryGetValue(panelEnum, out var panel) || !IsAlive(panel))
            {
                panel = CreatePanel(panelEnum);
                _panels[panelEnum] = panel;
            }
            var top = GetTopmostPanel();
            // Pushing the panel already on top re-enters it without exiting it first.
            if (top != null && top != panel)
            {
                top.OnExit();
            }
            // Removing first moves a panel already lower in the stack to the top instead of
            // listing it twice.
            _stack.Remove(panel);
            _stack.Add(panel);
            panel.OnEnter(list);
            return panel;
        }

        public virtual PanelType PopPanel()
        {
            Prune();
            if (_stack.Count == 0) return null;
            var top = _stack[_stack.Count - 1];
            // The popped panel exits before the one below is entered again.
            top.OnExit();
            _stack.RemoveAt(_stack.Count - 1);
            // The panel below is entered with no arguments. The popped panel stays in _panels, so
            // the next push reuses it.
            GetTopmostPanel()?.OnEnter();
            return top;
        }

        public PanelType GetTopmostPanel()
        {
            Prune();
            return _stack.Count == 0 ? null : _stack[_stack.Count - 1];
        }

        /// <summary>
        /// An existing panel (stack or global) or null; never creates one.
        /// </summary>
        public PanelType GetPanel(PanelEnum panelEnum)
        {
            if (_panels.TryGetValue(panelEnum, out var panel) && IsAlive(panel)) return panel;
            if (_globalPanels.TryGetValue(panelEnum, out panel) && IsAlive(panel)) return panel;
            return null;
        }

        /// <summary>
        /// Global panels stay off the stack; the panel is started but not entered.
        /// </summary>
        public virtual PanelType AddGlobalPanel(PanelEnum panelEnum)
        {
            if (_globalPanels.TryGetValue(panelEnum, out var panel) && IsAlive(panel)) return panel;
            panel = CreatePanel(panelEnum);
            _globalPanels[panelEnum] = panel;
            return panel;
        }

        public void DisposeAllPanel()
        {
            // The live panels are copied first, so OnDispose may change the dictionaries without
            // breaking the loop. Global panels are not disposed.
            foreach (var panel in _panels.Values.Where(IsAlive).ToList())
            {
                panel.OnDispose();
            }
            _panels.Clear();
            _stack.Clear();
        }

        public override void Update()
        {
            base.Update();
            // This works on a copy, so OnUpdate may push or add panels. Any enabled panel is
            // updated, on the stack or not.
            foreach (var panel in _panels.Values.Concat(_globalPanels.Values).Where(IsAlive).ToList())
            {
                if (panel.Enable) panel.OnUpdate();
            }
        }
    }
}
