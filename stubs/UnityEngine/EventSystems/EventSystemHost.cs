// The host's pointer on the UI (not a Unity API): what the start calls to press a named UI object or
// drag one, as a touch screen would through the EventSystem. Down goes to the nearest object up the
// parents with a down handler; up goes to that object; a click follows when the pointer was not
// dragged and the pressed object is also the nearest click handler; a touch leaving the screen
// sends exit to the touched object and its parents. Nothing is delivered without a current
// EventSystem, nor to an inactive object or a disabled component.
using System;

namespace UnityEngine.EventSystems
{
    public static class EventSystemHost
    {
        public static PointerEventData Down(GameObject target, Vector2 screenPos)
        {
            var pointer = new PointerEventData(EventSystem.current) { position = screenPos, pressPosition = screenPos };
            if (EventSystem.current == null) return pointer;
            pointer.pressedRaw = target;
            pointer.pointerPress = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            return pointer;
        }

        /// <summary>The pressed pointer moves: the drag handler found at the press gets a drag.</summary>
        public static void Move(PointerEventData pointer, Vector2 screenPos)
        {
            pointer.delta = screenPos - pointer.position;
            pointer.position = screenPos;
            if (pointer.pointerDrag == null) return;
            pointer.dragging = true;
            ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler);
        }

        public static void Up(PointerEventData pointer, Vector2 screenPos)
        {
            pointer.delta = screenPos - pointer.position;
            pointer.position = screenPos;
            ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
            if (!pointer.dragging && pointer.pointerPress != null
                && ExecuteEvents.GetEventHandler<IPointerClickHandler>(pointer.pressedRaw) == pointer.pointerPress)
                ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerClickHandler);
            for (Transform t = pointer.pressedRaw == null ? null : pointer.pressedRaw.transform; t != null; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, pointer, ExecuteEvents.pointerExitHandler);
            pointer.pointerPress = pointer.pointerDrag = null;
        }

        /// <summary>Down, up and click on the target at its screen position.</summary>
        public static void Click(GameObject target, Vector2 screenPos) { Up(Down(target, screenPos), screenPos); }

        /// <summary>
        /// Down on source at from, then moves to "to" in steps, with stepFrame (the host running frames)
        /// after the press and after each move, then up at "to".
        /// </summary>
        public static void Drag(GameObject source, Vector2 from, Vector2 to, int steps, Action stepFrame)
        {
            PointerEventData pointer = Down(source, from);
            stepFrame();
            for (int i = 1; i <= steps; i++)
            {
                Move(pointer, Vector2.Lerp(from, to, (float)i / steps));
                stepFrame();
            }
            Up(pointer, to);
        }
    }
}
