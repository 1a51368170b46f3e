// Stand-ins for UnityEngine.EventSystems.UIBehaviour, EventSystem and the pointer event data.
// EventSystem.current is the first enabled EventSystem still enabled (the next one takes over when
// it goes); without a current EventSystem no pointer event is delivered.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return enabledSystems.Count > 0 ? enabledSystems[0] : null; }
            set
            {
                if (!enabledSystems.Remove(value)) return;
                enabledSystems.Insert(0, value);
            }
        }

        internal override void EngineEnable() { enabledSystems.Add(this); }

        internal override void EngineDisable() { enabledSystems.Remove(this); }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position;
        /// <summary>The object that took the pointer down (or would take the click), and the drag handler.</summary>
        public GameObject pointerPress, pointerDrag;
        internal bool dragging;
        /// <summary>The object first under the pointer when it went down.</summary>
        internal GameObject pressedRaw;
    }
}
