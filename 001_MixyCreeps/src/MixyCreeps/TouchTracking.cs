/*
 * Follows one finger anywhere on the screen for a creature, through the scene's MetaGesture
 * (GestureSingleton). currentTouch is the followed touch, null while no finger is down; other
 * fingers are ignored meanwhile. OnStartTracking is raised as the finger goes down, with
 * currentTouch already set, and OnEndTracking as it lifts or is cancelled, with currentTouch
 * already cleared.
 */
using System;
using TouchScript;
using TouchScript.Gestures;
using UnityEngine;

namespace MixyCreeps
{
    public class TouchTracking : MonoBehaviour
    {
        public class TrackedTouch
        {
            /// <summary>The live touch: its Position follows the finger, in screen pixels.</summary>
            public TouchPoint touchPoint;
            public Vector2 initialPosition;
        }

        public TrackedTouch currentTouch { get; private set; }

        public event Action<TrackedTouch> OnStartTracking;
        public event Action<TrackedTouch> OnEndTracking;

        private void OnEnable()
        {
            MetaGesture gesture = GestureSingleton.Instance.MetaGesture;
            gesture.TouchBegan += MetaGesture_TouchBegan;
            gesture.TouchEnded += MetaGesture_TouchEndedOrCancelled;
            gesture.TouchCancelled += MetaGesture_TouchEndedOrCancelled;
        }

        private void OnDisable()
        {
            currentTouch = null;
            if (GestureSingleton.Instance == null)
            {
                return;
            }

            MetaGesture gesture = GestureSingleton.Instance.MetaGesture;
            gesture.TouchBegan -= MetaGesture_TouchBegan;
            gesture.TouchEnded -= MetaGesture_TouchEndedOrCancelled;
            gesture.TouchCancelled -= MetaGesture_TouchEndedOrCancelled;
        }

        private void MetaGesture_TouchBegan(object sender, MetaGestureEventArgs e)
        {
            if (currentTouch != null)
            {
                return;
            }

            currentTouch = new TrackedTouch { touchPoint = e.Touch, initialPosition = e.Touch.Position };
            if (OnStartTracking != null)
            {
                OnStartTracking(currentTouch);
            }
        }

        private void MetaGesture_TouchEndedOrCancelled(object sender, MetaGestureEventArgs e)
        {
            TrackedTouch ended = currentTouch;
            if (ended == null || ended.touchPoint != e.Touch)
            {
                return;
            }

            currentTouch = null;
            if (OnEndTracking != null)
            {
                OnEndTracking(ended);
            }
        }
    }
}
