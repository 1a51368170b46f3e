/*
 * Turns a drag into a slingshot launch. While a touch is tracked, the head is placed away from the
 * body along the drag direction, at the drag length capped by maxHeadDistance. When the touch
 * ends, the stored direction becomes one impulse of maxThrowingForce on the body, and it is then
 * reset so the launch fires once. Touch start and release post EventManager notifications that
 * start the stretch sound and then swap it for the launch sound.
 */
using UnityEngine;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class RubberChickenMovement : CreatureMovement
    {
        [Header("Internal References")]
        [SerializeField]
        private GameObject head;
        [SerializeField]
        private Rigidbody2D rigidBody2d;

        private Vector2 direction = new Vector2();
        private float headDistance;
        private float pulleyAngle;
        private TouchTracking touchTracking;

        [Header("GameDesign")]
        [SerializeField]
        private float maxHeadDistance = 5.0f;
        [SerializeField]
        private float maxThrowingForce = 500.0f;
        [SerializeField]
        private float speedPulleyRotation = 100.0f;
        //--------------------------------------------------------------------------------------------------------------
        void Awake()
        {
            // This must run before Update, which both reads the body position from mainRb2d and
            // pushes that body on release.
            mainRb2d = rigidBody2d;
            touchTracking = GetComponent<TouchTracking>();

        }

        //--------------------------------------------------------------------------------------------------------------
        protected override void OnEnable()
        {
            base.OnEnable();
            // The handler is added here and removed in OnDisable, so a disabled chicken plays no
            // stretch sound and the handler is never attached twice.
            touchTracking.OnStartTracking += TouchTracking_OnStartTracking;
        }

        //--------------------------------------------------------------------------------------------------------------
        protected override void OnDisable()
        {
            base.OnDisable();
            touchTracking.OnStartTracking -= TouchTracking_OnStartTracking;
        }

        //--------------------------------------------------------------------------------------------------------------
        private void TouchTracking_OnStartTracking(TouchTracking.TrackedTouch obj)
        {
            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.RUBBER_CHICKEN_STRENCH);
        }

        //--------------------------------------------------------------------------------------------------------------
        void Update()
        {            
            if (touchTracking.currentTouch != null)
            {
                Vector2 initial = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.initialPosition);
                Vector2 current = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);

                Vector2 dif = current - initial;
                direction = dif.normalized;
                // Only the head offset is capped. Because direction is unit length, the launch
                // force ignores drag length: a drag of 8 puts the head 5 away with the default
                // cap, yet the launch impulse is the same as for a short drag.
                headDistance = Mathf.Clamp(dif.magnitude, 0.0f, maxHeadDistance);

                float currentZ = head.transform.position.z;
                head.transform.position = mainRb2d.transform.position + (Vector3)direction * headDistance;
                // This restores the head's own z, which adding the body position on the line above
                // overwrote.
                head.transform.position = new Vector3(head.transform.position.x, head.transform.position.y, currentZ);
            }
            else
            {
                // A zero direction means no launch is pending, so the impulse and sounds happen
                // only on the first frame after release. A touch that never moved normalizes to
                // zero and launches nothing.
                if (direction != Vector2.zero)
                {
                    Vector2 force = direction * maxThrowingForce;
                    mainRb2d.AddForce(force, ForceMode2D.Impulse);

                    direction = Vector2.zero;
                    EventManager.Instance.PostNotification(EventNames.STOP_FX, this, FX_CLIP.RUBBER_CHICKEN_STRENCH);
                    EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.RUBBER_CHICKEN_LAUNCH);
                }
            }

            pulleyAngle += speedPulleyRotation * Time.deltaTime;
        }
    }
}
