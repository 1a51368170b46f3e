// Stand-in for UnityEngine.GameObject: a named holder of components with a Transform, an active
// flag, a layer and a tag, belonging to a scene (or to none, for a prefab the start builds).
// Activating, deactivating and adding components run the lifecycle through PlayerLoop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Every GameObject not yet destroyed, in creation order.</summary>
        internal static readonly List<GameObject> Live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal SceneData ownScene;
        Transform _transform;
        bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownScene = SceneData.ForNewObject();
            Live.Add(this);
            _transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            _transform.go = this;
            this.components.Add(_transform);
            foreach (Type t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag not
        /// defined in the tag manager is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public Scene scene { get { return new Scene(SceneOf); } }

        internal SceneData SceneOf { get { return _transform.root.gameObject.ownScene; } }

        /// <summary>In a loaded scene whose building has finished: the lifecycle runs.</summary>
        internal bool IsLive { get { SceneData s = SceneOf; return s != null && s.loaded && !s.building; } }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool wasOn = IsLive && activeInHierarchy;
            _activeSelf = value;
            PlayerLoop.Transition(this, wasOn);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return ToRectTransform();
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.requiredComponent) == null) AddComponent(req.requiredComponent);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (IsLive && activeInHierarchy) PlayerLoop.AwakeAndEnable(c);
            return c;
        }

        /// <summary>AddComponent&lt;RectTransform&gt; turns the Transform into a RectTransform, as the engine does.</summary>
        RectTransform ToRectTransform()
        {
            if (_transform is RectTransform rt) return rt;
            rt = new RectTransform();
            rt.go = this;
            rt.TakeOver(_transform);
            components[components.IndexOf(_transform)] = rt;
            _transform = rt;
            return rt;
        }

        internal void SetActiveSilently(bool value) { _activeSelf = value; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (T c in GetComponentsInChildren<T>(includeInactive)) return c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) found.Add(t);
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            // Components on inactive objects are gathered too, unlike Unity, whose parameterless
            // GetComponentsInParent leaves them out.
            for (Transform t = _transform; t != null; t = t.parent)
                found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        internal void MoveToScene(SceneData scene)
        {
            if (_transform.parent != null) return;
            ownScene = scene;
        }

        internal override void DestroyObject()
        {
            foreach (Transform child in _transform.children.ToArray())
                child.gameObject.DestroyObject();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            _transform.DetachFromParent();
            Live.Remove(this);
        }

        public static GameObject Find(string name)
        {
            // A name containing '/' is compared whole here, unlike Unity, which treats it as a
            // path through the hierarchy and matches each part against a parent or child.
            return Live.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.IsLive);
        }
    }
}
