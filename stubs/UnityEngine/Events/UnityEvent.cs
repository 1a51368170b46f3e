// Stand-ins for UnityEngine.Events.UnityEvent and UnityAction: listeners invoked in the order they
// were added (a listener's exception stops the call, as in the engine). Instantiate copies the
// listener list as it is; the persistent listeners a prefab holds are called on the clone.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>
        /// The host's stand-in for a listener set in a prefab file (not a Unity API): a method of an
        /// object by name, which Instantiate points at the object's clone. Called before the others.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.target, call.methodName))();
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}
