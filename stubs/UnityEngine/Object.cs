// Stand-in for UnityEngine.Object: the base of every engine object and asset. It keeps the name,
// Unity's null semantics (an object compares equal to null once destroyed), Destroy at the end of
// the frame, DontDestroyOnLoad, Instantiate (through Cloner) and the FindObjectOfType searches.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;

        /// <summary>
        /// Readable after Destroy in this stub, unlike Unity, which throws
        /// MissingReferenceException when a destroyed object's name is read.
        /// </summary>
        public virtual string name { get; set; }

        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>Marks an asset or plain object destroyed; GameObjects and components override.</summary>
        internal virtual void DestroyObject() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // A child's root is moved here; Unity's DontDestroyOnLoad only works on root objects
            // and components on them, and warns otherwise.
            go.transform.root.gameObject.MoveToScene(SceneManager.DontDestroyOnLoadScene);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, (position, rotation));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, (position, rotation));
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static Object FindObjectOfType(Type type) { return FindAll(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type) { return FindAll(type).ToArray(); }

        /// <summary>Objects on active GameObjects of the loaded scenes, in creation order.</summary>
        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in GameObject.Live)
            {
                if (!go.activeInHierarchy || !go.IsLive) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }
    }
}
