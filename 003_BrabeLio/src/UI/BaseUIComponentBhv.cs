using UnityEngine.EventSystems;
using GardeRen.UI;

namespace BrabeLio.UI
{
    /// <summary>
    /// Panel component: the panel initializes it (OnCmpAwake), and from then on the Unity messages
    /// are forwarded as OnCmpEnable, OnCmpUpdate and OnCmpDisable until the panel disposes it. One
    /// instantiated under a panel already shown initializes itself with that panel when it wakes.
    /// </summary>
    public class BaseUIComponentBhv<PanelEnum> : UIBehaviour, BaseComponent<PanelEnum> where PanelEnum : System.Enum
    {
        private BasePanel<PanelEnum> _panel;

        public BasePanel<PanelEnum> Panel => _panel;

        public void Initialize(BasePanel<PanelEnum> panel)
        {
            if (_panel == panel) return;
            _panel = panel;
            OnCmpAwake();
            if (isActiveAndEnabled)
            {
                OnCmpEnable();
            }
        }

        public void Dispose()
        {
            if (_panel == null) return;
            OnCmpDestroy();
            _panel = null;
        }

        public virtual void OnCmpAwake()
        {
        }

        public virtual void OnCmpEnable()
        {
        }

        public virtual void OnCmpUpdate()
        {
        }

        public virtual void OnCmpDisable()
        {
        }

        public virtual void OnCmpDestroy()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            var panel = GetComponentInParent<BasePanel<PanelEnum>>(true);
            if (_panel == null && panel != null && panel.Enable) Initialize(panel);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_panel != null) OnCmpEnable();
        }

        protected override void OnDisable()
        {
            if (_panel != null) OnCmpDisable();
            base.OnDisable();
        }

        protected virtual void Update()
        {
            if (_panel != null) OnCmpUpdate();
        }
    }
}
