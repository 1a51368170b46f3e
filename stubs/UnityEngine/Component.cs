// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour: a component lives on one
// GameObject and forwards the component searches to it; a Behaviour can be enabled and disabled
// (OnEnable/OnDisable through PlayerLoop); a MonoBehaviour is a game script receiving the engine's
// messages and running coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;
        /// <summary>A component that is not a Behaviour had its EngineEnable run.</summary>
        [NonSerialized] internal bool componentEnabled;

        public GameObject gameObject { get { return go; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string tag) { return go.tag == tag; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(); }

        /// <summary>Engine-side hooks for the built-in components (audio, particles, physics...).</summary>
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }

        internal override void DestroyObject()
        {
            destroyed = true;
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        /// <summary>OnEnable ran and OnDisable has not since.</summary>
        [NonSerialized] internal bool enableCalled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                PlayerLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        /// <summary>The engine sends OnApplicationPause(false) once as a script first starts.</summary>
        [NonSerialized] internal bool pauseSent;

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }

        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutine(routine); }

        public void StopAllCoroutines() { PlayerLoop.StopAllCoroutines(this); }

        public static void print(object message) { Debug.Log(message); }
    }
}
