/*
 * A full-screen gesture that recognises a swipe: once per touch, as soon as the finger has moved
 * minDistance pixels from where it went down, it raises Swiped (the sender is this gesture) with
 * ScreenSwipeVector, that move in screen pixels. The swipe is recognised on a move, while the
 * finger is still down, so the touch trackers still hold the touch when Swiped is raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class SwipeGesture : Gesture
    {
        [SerializeField] private float minDistance = 50;

        private TouchPoint touch;
        private Vector2 startPosition;

        public event EventHandler<EventArgs> Swiped;

        public Vector2 ScreenSwipeVector { get; private set; }

        protected override void touchesBegan(IList<TouchPoint> touches)
        {
            if (touch == null)
            {
                touch = touches[0];
                startPosition = touch.Position;
            }
        }

        protected override void touchesMoved(IList<TouchPoint> touches)
        {
            if (touch == null || !touches.Contains(touch))
            {
                return;
            }

            Vector2 move = touch.Position - startPosition;
            if (move.magnitude < minDistance)
            {
                return;
            }

            // The touch is let go, so it makes one swipe only.
            touch = null;
            ScreenSwipeVector = move;
            if (Swiped != null)
            {
                Swiped(this, EventArgs.Empty);
            }
        }

        protected override void touchesEnded(IList<TouchPoint> touches)
        {
            Release(touches);
        }

        protected override void touchesCancelled(IList<TouchPoint> touches)
        {
            Release(touches);
        }

        private void Release(IList<TouchPoint> touches)
        {
            if (touches.Contains(touch))
            {
                touch = null;
            }
        }
    }
}
