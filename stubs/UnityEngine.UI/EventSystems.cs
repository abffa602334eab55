// Stand-in for Unity's EventSystems: UIBehaviour, the EventSystem (selection, the pointer the host aims), the handler
// interfaces, ExecuteEvents dispatch and EventTrigger.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
        /// <summary>The size a drag is measured against (layout is not computed).</summary>
        internal Vector2 Size => (transform as RectTransform)?.sizeDelta ?? new Vector2(100, 100);
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerMoveHandler : IEventSystemHandler { void OnPointerMove(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped in this stub; Unity's BaseEventData keeps it and reads the
        /// input module and the selected object through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left exists in this stub; Unity's InputButton also has Right and Middle.
        /// </summary>
        public enum InputButton { Left }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    /// <summary>Named by the manifest's scenes; the host drives the pointer (PointerSimulator).</summary>
    public class StandaloneInputModule : UIBehaviour { }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();
        private GameObject _selected;
        private bool _selecting;

        public static EventSystem current { get; set; }

        /// <summary>The objects the pointer is over, topmost first; the host aims the pointer before it clicks or drags.</summary>
        public static List<GameObject> PointerTargets { get; } = new List<GameObject>();

        public GameObject currentSelectedGameObject => _selected ? _selected : null;

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
            if (current == null) current = this;
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
            if (current == this) current = _systems.FirstOrDefault();
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested call returns silently in this stub, while Unity's logs an error before
            // returning.
            if (_selecting) return;
            if (selected == _selected) return;
            _selecting = true;
            ExecuteEvents.Execute(_selected, pointer, ExecuteEvents.deselectHandler);
            _selected = selected;
            ExecuteEvents.Execute(_selected, pointer, ExecuteEvents.selectHandler);
            _selecting = false;
        }

        /// <summary>
        /// Unity asks every raycaster and sorts their hits. This stub ignores eventData and copies
        /// the aimed PointerTargets, leaving out destroyed and inactive objects.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            raycastResults.AddRange(PointerTargets.Where(g => g && g.activeInHierarchy).Select(g => new RaycastResult { gameObject = g }));
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop((PointerEventData)d);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

        private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler =>
            target == null ? new List<T>() : target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (!target) return false;
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try
                {
                    functor(h, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root ? root.transform : null; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            }
            return null;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root ? root.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            }
            return null;
        }
    }

    /// <summary>
    /// This is not Unity's list or numbering. Unity's also has Scroll, UpdateSelected, Move and
    /// Cancel, so a stored eventID number need not mean the same type in both.
    /// </summary>
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drop, Select, Deselect, InitializePotentialDrag, BeginDrag, Drag, EndDrag, Submit }

    /// <summary>Handles every event the pointer and the selection send, so that, as in Unity, it takes them from the objects above it.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
    {
        [Serializable]
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers
        {
            get => m_Delegates ??= new List<Entry>();
            set => m_Delegates = value;
        }

        /// <summary>
        /// Nothing calls this with PointerExit, because this class takes no exit event. Unity's
        /// EventTrigger also handles exit, scroll, move, cancel and update-selected.
        /// </summary>
        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToList())
            {
                if (entry.eventID == id) entry.callback?.Invoke(eventData);
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => Execute(EventTriggerType.InitializePotentialDrag, eventData);
        public virtual void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Execute(EventTriggerType.Drag, eventData);
        public virtual void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag, eventData);
        public virtual void OnDrop(PointerEventData eventData) => Execute(EventTriggerType.Drop, eventData);
        public virtual void OnSelect(BaseEventData eventData) => Execute(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Execute(EventTriggerType.Deselect, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Execute(EventTriggerType.Submit, eventData);
    }

    /// <summary>What the host does for `click` and `drag`: the pointer events Unity's input module sends, in its order.</summary>
    public static class PointerSimulator
    {
        /// <summary>
        /// Puts the pointer on the middle of the target (Input.mousePosition, which the Input System's mouse reads) and casts
        /// it there, as the raycaster would: EventSystem.PointerTargets becomes the objects drawn above the target (later in
        /// draw order, outside its own children) that take the pointer (a raycast target Graphic or a click handler) and whose
        /// rect holds the pointer, topmost first, then the target. Objects the manifest does not place all share one point, so
        /// only a rect both wider and taller than the target's covers it (a full-screen mask). Returns the topmost, which gets
        /// the pointer's events.
        /// </summary>
        public static GameObject Aim(GameObject target)
        {
            var area = ScreenRect(target);
            Input.mousePosition = area.center;
            var drawn = Player.ActiveObjects();
            int index = drawn.IndexOf(target);
            EventSystem.PointerTargets.Clear();
            if (index >= 0)
            {
                EventSystem.PointerTargets.AddRange(drawn.Skip(index + target.GetComponentsInChildren<Transform>().Length).Where(Covers).Reverse());
            }
            EventSystem.PointerTargets.Add(target);
            return EventSystem.PointerTargets[0];

            bool Covers(GameObject go)
            {
                var rect = ScreenRect(go);
                return (go.GetComponents<Graphic>().Any(g => g.enabled && g.raycastTarget) || go.GetComponent<IPointerClickHandler>() != null)
                    && rect.Contains(area.center) && rect.width > area.width && rect.height > area.height;
            }
        }

        private static Rect ScreenRect(GameObject go)
        {
            if (!(go.transform is RectTransform rect)) return new Rect(go.transform.position.x, go.transform.position.y, 0, 0);
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
        }

        private static PointerEventData NewData() => new PointerEventData(EventSystem.current) { position = Input.mousePosition };

        public static void Click(GameObject target)
        {
            target = Aim(target);
            var data = NewData();
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerEnterHandler);
            // As the input module does: the press goes to the first down handler up the hierarchy, the click to the
            // first click handler, which need not be the same object.
            var clickTarget = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler) ?? clickTarget;
            var selectable = ExecuteEvents.GetEventHandler<ISelectHandler>(target);
            if (EventSystem.current != null && selectable != EventSystem.current.currentSelectedGameObject) EventSystem.current.SetSelectedGameObject(null, data);
            data.pointerPress = pressed;
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(clickTarget, data, ExecuteEvents.pointerClickHandler);
            data.pointerPress = null;
        }

        public static void Drag(GameObject target, Vector2 delta)
        {
            target = Aim(target);
            var data = NewData();
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerEnterHandler);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            // The drag begins where the pointer went down, then moves by the delta.
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
            data.delta = delta;
            data.position += delta;
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dropHandler);
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            Input.mousePosition = new Vector3(data.position.x, data.position.y, 0);
        }
    }
}
