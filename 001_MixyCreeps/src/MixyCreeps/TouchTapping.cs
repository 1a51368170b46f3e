/*
 * Reports the taps of one finger anywhere on the screen for a creature: OnBegan with the screen
 * position as the finger goes down, OnEnd with the screen position and the seconds it was held
 * as it lifts (or is cancelled). A TouchTracking that reports its own start and end.
 */
using System;
using UnityEngine;

namespace MixyCreeps
{
    public class TouchTapping : TouchTracking
    {
        private float beganTime;

        public event Action<Vector2> OnBegan;
        public event Action<Vector2, float> OnEnd;

        private void Awake()
        {
            OnStartTracking += Began;
            OnEndTracking += Ended;
        }

        private void Began(TrackedTouch touch)
        {
            beganTime = Time.unscaledTime;
            if (OnBegan != null)
            {
                OnBegan(touch.initialPosition);
            }
        }

        private void Ended(TrackedTouch touch)
        {
            if (OnEnd != null)
            {
                OnEnd(touch.touchPoint.Position, Time.unscaledTime - beganTime);
            }
        }
    }
}
