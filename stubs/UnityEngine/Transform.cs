// Stand-in for Unity's Transform and RectTransform: the hierarchy (parent, children, sibling order) and plain position/scale/rotation values.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;

        internal IEnumerable<Transform> Children() => _children.ToArray();

        public Transform GetChild(int index) => _children[index];

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        /// <summary>
        /// Parent rotation is ignored here and in lossyScale, unlike Unity, which rotates child
        /// offsets and scales by it.
        /// </summary>
        public Vector3 position
        {
            // A root overlay canvas sits on the middle of the screen, so world positions are screen pixels, as in Unity.
            get => _parent != null ? _parent.position + Vector3.Scale(_parent.lossyScale, localPosition)
                : GetComponent<Canvas>() is { renderMode: RenderMode.ScreenSpaceOverlay } ? new Vector3(Screen.width / 2f, Screen.height / 2f) : localPosition;
            set
            {
                if (_parent == null) { localPosition = value; return; }
                var s = _parent.lossyScale;
                var d = value - _parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (_parent == p) return;
            var go = gameObject;
            bool wasActive = go.activeInHierarchy;
            var world = position;
            _parent?._children.Remove(this);
            _parent = p;
            if (p != null)
            {
                p._children.Add(this);
                if (!go._isAsset) go.SetScene(p.root.gameObject._scene);
            }
            else
            {
                go.SetScene(Player.ActiveSceneHandle);
            }
            // Only the world position is kept, unlike Unity, which also adjusts local rotation and
            // scale to keep their world values.
            if (worldPositionStays) position = world;
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive) Player.Activate(go);
            else if (wasActive && !isActive) Player.Deactivate(go);
        }

        /// <summary>Hands the hierarchy over to a replacement transform (Transform turned into RectTransform).</summary>
        internal void MoveTo(Transform other)
        {
            other.localPosition = localPosition;
            other.localScale = localScale;
            other.localRotation = localRotation;
            other._parent = _parent;
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = other;
            foreach (var c in _children)
            {
                c._parent = other;
                other._children.Add(c);
            }
            _children.Clear();
        }

        internal void DetachForDestroy()
        {
            _parent?._children.Remove(this);
            _parent = null;
        }

        public void SetSiblingIndex(int index)
        {
            // A root is not moved among the scene's root objects, unlike Unity, which reorders
            // them.
            if (_parent == null) return;
            _parent._children.Remove(this);
            _parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (var part in n.Split('/'))
            {
                current = current._children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                var offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        /// <summary>The size, taken as the size delta: layout is not computed.</summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var s = sizeDelta;
            if (axis == Axis.Horizontal) s.x = size; else s.y = size;
            sizeDelta = s;
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            var p = position;
            var s = lossyScale;
            fourCornersArray[0] = p + new Vector3(r.xMin * s.x, r.yMin * s.y);
            fourCornersArray[1] = p + new Vector3(r.xMin * s.x, r.yMax * s.y);
            fourCornersArray[2] = p + new Vector3(r.xMax * s.x, r.yMax * s.y);
            fourCornersArray[3] = p + new Vector3(r.xMax * s.x, r.yMin * s.y);
        }
    }
}
