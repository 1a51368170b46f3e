// Stand-ins for UnityEngine.Transform and RectTransform: a hierarchy of local position, rotation
// and scale, with world values composed through the parents. RectTransform adds anchors, pivot,
// anchoredPosition and sizeDelta, and its rect and world corners from them; there is no layout engine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(_localRotation) * (local - _localPosition), _localScale);
        }

        static Vector3 Divide(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        /// <summary>Turns by the Euler angles about the local axes.</summary>
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index outside the children gives the list's ArgumentOutOfRangeException in this stub.
        /// Unity throws its own "Transform child out of bounds" exception.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            bool wasOn = go.IsLive && go.activeInHierarchy;
            SceneData oldScene = go.SceneOf;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Vector2 size = this is RectTransform rect ? rect.rect.size : Vector2.zero;
            DetachFromParent();
            if (p != null)
            {
                _parent = p;
                p.children.Add(this);
            }
            else go.ownScene = oldScene;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = Divide(scale, parentScale);
                if (this is RectTransform keep) keep.KeepSize(size);
            }
            PlayerLoop.Transition(go, wasOn);
        }

        internal void DetachFromParent()
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = null;
        }

        /// <summary>Takes the place of another Transform on the same GameObject (AddComponent&lt;RectTransform&gt;).</summary>
        internal void TakeOver(Transform old)
        {
            _localPosition = old._localPosition;
            _localRotation = old._localRotation;
            _localScale = old._localScale;
            _parent = old._parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
            children = old.children;
            foreach (Transform c in children) c._parent = this;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t._parent)
                if (ReferenceEquals(t, p)) return true;
            return false;
        }

        /// <summary>
        /// A root Transform is left where it is in this stub. In Unity, root objects also have an
        /// order among their scene's roots, and this call moves the root to the front of it.
        /// </summary>
        public void SetAsFirstSibling()
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(0, this);
        }

        /// <summary>
        /// This enumerates a copy taken when the loop starts, so children reparented or removed
        /// during a foreach are still visited here. Unity walks the live child list, so reparenting
        /// children inside such a loop skips some of them.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 _sizeDelta = new Vector2(100, 100);
        Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get { return _anchorMin; } set { Keep(() => _anchorMin = value); } }
        public Vector2 anchorMax { get { return _anchorMax; } set { Keep(() => _anchorMax = value); } }
        public Vector2 pivot { get { return _pivot; } set { Keep(() => _pivot = value); } }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { Keep(() => _sizeDelta = value); DimensionsChanged(); }
        }

        /// <summary>Sets sizeDelta so the rect keeps this size under the current parent (SetParent keeping the world rect).</summary>
        internal void KeepSize(Vector2 size)
        {
            Rect pr = ParentRect;
            Vector3 p = localPosition;
            _sizeDelta = size - new Vector2((_anchorMax.x - _anchorMin.x) * pr.width, (_anchorMax.y - _anchorMin.y) * pr.height);
            localPosition = p;
        }

        /// <summary>Changes an anchor or the pivot while the anchored position stays.</summary>
        void Keep(Action change)
        {
            Vector2 anchored = anchoredPosition;
            change();
            anchoredPosition = anchored;
        }

        Rect ParentRect { get { return _parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                float ax = Mathf.Lerp(_anchorMin.x, _anchorMax.x, _pivot.x), ay = Mathf.Lerp(_anchorMin.y, _anchorMax.y, _pivot.y);
                return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set { Vector2 p = AnchorReference + value; localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = _sizeDelta + new Vector2((_anchorMax.x - _anchorMin.x) * pr.width, (_anchorMax.y - _anchorMin.y) * pr.height);
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set { SetOffsets(value, offsetMax); }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set { SetOffsets(offsetMin, value); }
        }

        void SetOffsets(Vector2 min, Vector2 max)
        {
            _sizeDelta = max - min;
            anchoredPosition = min + Vector2.Scale(_sizeDelta, _pivot);
            DimensionsChanged();
        }

        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin);
            corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax);
            corners[3] = new Vector3(r.xMax, r.yMin);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }

        /// <summary>Sends OnRectTransformDimensionsChange to this object's scripts, as the engine does.</summary>
        void DimensionsChanged()
        {
            // This stub sends the message only when sizeDelta or the offsets are set. Unity sends
            // it whenever the rect's size changes, which includes changes to the anchors or to the
            // parent's rect.
            if (go != null) PlayerLoop.SendMessage(go, "OnRectTransformDimensionsChange");
        }
    }
}
