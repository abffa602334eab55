/*
 * Generic base for a UI panel that owns a canvas GameObject and keeps a registry of its
 * BaseComponent children. OnStart must run first: it resolves the canvas, creates the component
 * list and registers every CompoentType under the panel, inactive ones included. CreateComponent
 * instantiates later components and registers their subtree the same way, calling Initialize(this)
 * on each before adding it. OnEnter and OnExit toggle the canvas GameObject and the Enable flag,
 * and OnDispose disposes every registered component and destroys the canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using GardeRen.Core;
using GardeRen.UI;

namespace BrabeLio.UI
{
    public class BaseUIPanelBhv<PanelEnum, CompoentType> : UIBehaviour, BasePanel<PanelEnum>
        where PanelEnum : System.Enum
        where CompoentType : BaseComponent<PanelEnum>
    {
        [HideInInspector]
        public Canvas canvas;
        /// <summary>
        /// Set by BaseUnityUIManager when it builds the panel; if it is still unset when OnStart
        /// runs, the panel's parent is used.
        /// </summary>
        public GameObject CanvasGameObject { get => _canvasGameObject; set => _canvasGameObject = value; }

        private bool _enable;

        private GameObject _canvasGameObject;
        /// <summary>
        /// 激活
        /// </summary>
        public bool Enable
        {
            get { return _enable; }
        }

        [SerializeField]
        protected PanelEnum _panelType;
        /// <summary>
        /// 面板类型
        /// </summary>
        public virtual PanelEnum PanelType
        {
            get { return _panelType; }
            set { _panelType = value; }
        }

        private bool _isDispose;
        /// <summary>
        /// 是否销毁
        /// </summary>
        public bool IsDispose
        {
            get
            {
                return _isDispose;
            }
            set
            {
                _isDispose = value;
            }
        }

        [SerializeField]
        public RenderMode renderMode;

        private List<BaseComponent<PanelEnum>> _componets;

        /// <summary>
        /// Returns a copy, so callers can't add or remove registry entries through it.
        /// </summary>
        public List<BaseComponent<PanelEnum>> Componets
        {
            get
            {
                return new List<BaseComponent<PanelEnum>>(_componets);
            }
        }

        public RenderMode CanvasRenderMode => renderMode;

        public BaseComponent<PanelEnum> Instantiate(GameObject prefab)
        {
            return CreateComponent(prefab);
        }

        public BaseComponent<PanelEnum> Instantiate(GameObject prefab, Transform parent)
        {
            return CreateComponent(prefab, parent);
        }

        public BaseComponent<PanelEnum> CreateComponent(GameObject prefab, Transform parent)
        {
            // Called through UnityEngine.Object explicitly, because the unqualified
            // Instantiate(GameObject, Transform) in this class leads back into CreateComponent.
            GameObject child = UnityEngine.Object.Instantiate(prefab, parent);

            // Only the clone's root is searched, so the result is null when the root has no
            // BaseComponent, even if children were registered.
            var comp = child.GetComponent<BaseComponent<PanelEnum>>();

            AddChildComponents(child);

            return comp;
        }
        public T2 CreateComponent<T2>(T2 prefab, Transform parent) where T2 : MonoBehaviour, BaseComponent<PanelEnum>
        {
            // The GameObject overloads here don't accept a T2, so this resolves to Unity's generic
            // Instantiate and returns the clone's T2 component.
            var comp = Instantiate(prefab, parent);

            AddChildComponents(comp.gameObject);
            return comp;
        }

        public T2 CreateComponent<T2>(T2 prefab) where T2 : MonoBehaviour, BaseComponent<PanelEnum>
        {
            return CreateComponent(prefab, transform);
        }
        public BaseComponent<PanelEnum> CreateComponent(GameObject prefab)
        {
            return CreateComponent(prefab, transform);
        }

        public void RemoveComponent(BaseComponent<PanelEnum> component)
        {
            _componets.Remove(component);
        }

        public void AddComponent(BaseComponent<PanelEnum> component)
        {
            component.Initialize(this);
            _componets.Add(component);
        }

        public virtual void OnStart()
        {
            // Uses Unity's object truthiness, so a destroyed canvas object also counts as unset.
            if (!_canvasGameObject) _canvasGameObject = transform.parent.gameObject;
            canvas = _canvasGameObject.GetComponent<Canvas>();
            _componets = new List<BaseComponent<PanelEnum>>();

            AddChildComponents(gameObject);
        }
        private void AddChildComponents(GameObject gameObject)
        {
            // Passing true includes inactive children, so hidden parts of a panel are registered
            // too.
            var comps = gameObject.GetComponentsInChildren<CompoentType>(true);
            for (int i = 0; i < comps.Length; i++)
            {
                AddComponent(comps[i]);
            }
        }
        public virtual void OnUpdate()
        {

        }

        public virtual void OnEnter(params object[] list)
        {
            _enable = true;
            _canvasGameObject.SetActive(true);
        }
        public virtual void OnExit()
        {
            _enable = false;
            _canvasGameObject.SetActive(false);
        }

        public virtual void OnDispose()
        {
            _enable = false;
            _isDispose = true;
            // Iterates a copy, so a component that calls RemoveComponent while disposing doesn't
            // change the list being enumerated.
            foreach (var item in new List<BaseComponent<PanelEnum>>(_componets))
            {
                item.Dispose();
            }
            Destroy(_canvasGameObject);
            _canvasGameObject = null;
        }
    }
}
