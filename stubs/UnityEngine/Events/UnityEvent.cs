// Stand-ins for UnityEngine.Events.UnityEvent and UnityAction: listeners invoked in the order they
// were added (a listener's exception stops the call, as in the engine). Instantiate copies the
// listener list as it is.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}
