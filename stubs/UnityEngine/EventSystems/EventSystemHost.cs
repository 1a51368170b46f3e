// The host's pointer on the UI (not a Unity API): what the start calls to press a UI object, move
// the pressed pointer and lift it, as a touch screen would through the EventSystem. Down goes to the nearest object up the
// parents with a down handler; up goes to that object; a click follows when the pointer was not
// dragged and the pressed object is also the nearest click handler; a touch leaving the screen
// sends exit to the touched object and its parents. Nothing is delivered without a current
// EventSystem, nor to an inactive object or a disabled component.
namespace UnityEngine.EventSystems
{
    public static class EventSystemHost
    {
        public static PointerEventData Down(GameObject target, Vector2 screenPos)
        {
            var pointer = new PointerEventData(EventSystem.current) { position = screenPos };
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
            pointer.position = screenPos;
            if (pointer.pointerDrag == null) return;
            pointer.dragging = true;
            ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler);
        }

        public static void Up(PointerEventData pointer, Vector2 screenPos)
        {
            pointer.position = screenPos;
            ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
            if (!pointer.dragging && pointer.pointerPress != null
                && ExecuteEvents.GetEventHandler<IPointerClickHandler>(pointer.pressedRaw) == pointer.pointerPress)
                ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerClickHandler);
            for (Transform t = pointer.pressedRaw == null ? null : pointer.pressedRaw.transform; t != null; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, pointer, ExecuteEvents.pointerExitHandler);
            pointer.pointerPress = pointer.pointerDrag = null;
        }
    }
}
