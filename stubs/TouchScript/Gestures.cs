// Stand-ins for TouchScript's Gesture (the base of every gesture component) and MetaGesture (a
// gesture that only reports each touch's life as events). TouchManager hands touches to the
// enabled gestures; a subclass reacts in the touches* hooks. A gesture that is disabled forgets
// its touches; the app going to the background cancels them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Gestures
{
    public abstract class Gesture : MonoBehaviour
    {
        /// <summary>The touches this gesture got that are still down (an ended one is gone before touchesEnded).</summary>
        [NonSerialized] readonly List<TouchPoint> activeTouches = new List<TouchPoint>();

        protected virtual void touchesBegan(IList<TouchPoint> touches) { }
        protected virtual void touchesMoved(IList<TouchPoint> touches) { }
        protected virtual void touchesEnded(IList<TouchPoint> touches) { }
        protected virtual void touchesCancelled(IList<TouchPoint> touches) { }

        internal override void EngineEnable() { TouchManager.Add(this); }

        internal override void EngineDisable()
        {
            TouchManager.Remove(this);
            activeTouches.Clear();
        }

        internal void Begin(TouchPoint touch)
        {
            if (!enableCalled) return;
            activeTouches.Add(touch);
            touchesBegan(new[] { touch });
        }

        internal void Move(TouchPoint touch)
        {
            if (activeTouches.Contains(touch)) touchesMoved(new[] { touch });
        }

        internal void End(TouchPoint touch)
        {
            if (activeTouches.Remove(touch)) touchesEnded(new[] { touch });
        }

        void OnApplicationPause(bool paused)
        {
            if (!paused || activeTouches.Count == 0) return;
            TouchPoint[] cancelled = activeTouches.ToArray();
            activeTouches.Clear();
            touchesCancelled(cancelled);
        }
    }

    public class MetaGesture : Gesture
    {
        public event EventHandler<MetaGestureEventArgs> TouchBegan;
        public event EventHandler<MetaGestureEventArgs> TouchMoved;
        public event EventHandler<MetaGestureEventArgs> TouchEnded;
        public event EventHandler<MetaGestureEventArgs> TouchCancelled;

        protected override void touchesBegan(IList<TouchPoint> touches) { Raise(TouchBegan, touches); }
        protected override void touchesMoved(IList<TouchPoint> touches) { Raise(TouchMoved, touches); }
        protected override void touchesEnded(IList<TouchPoint> touches) { Raise(TouchEnded, touches); }
        protected override void touchesCancelled(IList<TouchPoint> touches) { Raise(TouchCancelled, touches); }

        void Raise(EventHandler<MetaGestureEventArgs> handler, IList<TouchPoint> touches)
        {
            if (handler == null) return;
            foreach (TouchPoint touch in touches) handler(this, new MetaGestureEventArgs(touch));
        }
    }

    public class MetaGestureEventArgs : EventArgs
    {
        internal MetaGestureEventArgs(TouchPoint touch) { Touch = touch; }

        public TouchPoint Touch { get; }
    }
}
