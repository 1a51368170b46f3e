/*
 * Follows the vertical movement of the current touch in world space and turns it into a
 * TentacleState, while pushing the creature right at BaseSpeed. When a touch starts, both Y
 * samples are set to the touch height, so its first frame reads as quiet. Each Update while the
 * touch is held shifts currentY into lastY and samples the new height. State compares the two
 * samples, so readers in later callbacks see the direction of the latest frame. With no touch the
 * state is always wave.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class AncientGodMovement : CreatureMovement
    {
        TouchTracking touchTracking;

        float currentY;
        float lastY;

        public enum TentacleState {
            wave,
            movDown,
            movUp,
            quiet
        };

        public TentacleState State
        {
            get
            {
                if (touchTracking.currentTouch != null)
                {
                    // A rise since the previous Update gives movUp, so 3.2 against 3.0 is movUp,
                    // and two equal samples give quiet.
                    if (currentY > lastY)
                    {
                        return TentacleState.movUp;
                    }
                    else if (currentY < lastY)
                    {
                        return TentacleState.movDown;
                    }
                    else
                    {
                        return TentacleState.quiet;
                    }
                }
                return TentacleState.wave;
            }
        }

        void Awake()
        {
            touchTracking = this.GetComponent<TouchTracking>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            touchTracking.OnStartTracking += TouchTracking_OnStartTracking;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            touchTracking.OnStartTracking -= TouchTracking_OnStartTracking;
        }

        void TouchTracking_OnStartTracking(TouchTracking.TrackedTouch obj)
        {
            Vector3 touchPosition = Camera.main.ScreenToWorldPoint(obj.touchPoint.Position);

            currentY = touchPosition.y;
            // Without this, the last sample of an earlier touch would show up as movement on the
            // first frame of the new one.
            lastY = currentY;
        }

        void Update()
        {
            if (touchTracking.currentTouch != null)
            {
                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);

                lastY = currentY;
                currentY = touchPosition.y;
            }
        }

        void FixedUpdate()
        {
            Vector3 position = this.transform.position;
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each physics step
            // adds BaseSpeed times that step to x.
            position.x += BaseSpeed * Time.deltaTime;

            this.transform.position = position;
        }
    }
}
