/*
 * Makes an origami creature that glides on touch gestures. Awake gives it an upward impulse, and
 * starting a tracked touch records the touch's screen origin and arms one blow. While the touch is
 * held and has moved beyond minGestureDistance in world units, Update trails wind particles at the
 * finger for touchDuration seconds and then blows. A swipe from the shared gesture recognizer also
 * blows. Blow zeroes velocity and applies maxStrength along the drag from origin to current touch,
 * then stays disarmed until the next touch starts.
 */
using Altator.MessageSystem;
using System.Collections;
using UnityEngine;

namespace MixyCreeps
{
    public class OrigamiMovement : CreatureMovement
    {
        [Header("GameDesign")]
        [SerializeField] float maxVerticalImpulse = 10;
        [SerializeField] float maxStrength = 5;
        [SerializeField] float particlesTime = 1;
        [SerializeField] float touchDuration = 1;
        /// <summary>
        /// Measured in world units after converting both touch points from screen space.
        /// </summary>
        readonly float minGestureDistance = 0.25f;

        [Header("Internal References")]
        [SerializeField] ParticleSystem windParticles = default;
        [SerializeField] Rigidbody2D rigidBody2d = default;

        private float counter;
        private TouchTracking touchTracking;
        private Vector2 touchPositionOrigin, touchPositionEnd;
        float touchTimer = 0;
        /// <summary>
        /// Degrees in 0..360: Vector2.Angle gives 0..180, and downward drags are mirrored into the
        /// lower half.
        /// </summary>
        public float angle;
        /// <summary>
        /// Limits each tracked touch to a single blow, whether it comes from holding or from a
        /// swipe.
        /// </summary>
        bool blowReady;

        #region Unity Events

        private void Awake()
        {
            mainRb2d = rigidBody2d;
            // Uses the inspector-assigned body, so rigidBody2d must be set before Awake runs.
            mainRb2d.AddForce(Vector2.up * maxVerticalImpulse, ForceMode2D.Impulse);
            touchTracking = GetComponent<TouchTracking>();

            windParticles.gameObject.SetActive(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            touchTracking.OnStartTracking += TouchTracking_OnStartTracking;
            touchTracking.OnEndTracking += TouchTracking_OnEndTracking;
            GestureSingleton.Instance.SwipeGesture.Swiped += SwipeGesture_Swiped;
        }

        private void TouchTracking_OnEndTracking(TouchTracking.TrackedTouch obj)
        {
        }

        private void TouchTracking_OnStartTracking(TouchTracking.TrackedTouch obj)
        {
            touchPositionOrigin = obj.touchPoint.Position;

            // Restarts the hold timer per touch, so touchDuration is measured from each touch's
            // start.
            touchTimer = 0;
            blowReady = true;

            // Shows the wind particles as soon as a touch begins.
            windParticles.gameObject.SetActive(true);
        }

        private void Update()
        {
            touchTimer += Time.deltaTime;
            if (touchTracking.currentTouch != null)
            {
                Vector2 origin = Camera.main.ScreenToWorldPoint(touchPositionOrigin);
                Vector2 pos = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);
                float dist = Mathf.Abs((origin - pos).magnitude);
                if (dist > minGestureDistance)
                {
                    if (touchTimer < touchDuration)
                    {
                        windParticles.transform.position = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);
                        // Emits 5 particles per frame at the finger while still inside the
                        // touchDuration window.
                        windParticles.Emit(5);
                    }
                    else
                    {
                        // Once the hold passes touchDuration, Blow is called every frame, but
                        // blowReady lets only the first call act.
                        Blow();
                    }
                }
            }
        }

        protected override void OnDisable()
        {
            touchTracking.OnStartTracking -= TouchTracking_OnStartTracking;
            touchTracking.OnEndTracking -= TouchTracking_OnEndTracking;
            // Unity's overloaded bool check skips unsubscription when the singleton object no
            // longer exists.
            if (GestureSingleton.Instance)
            {
                GestureSingleton.Instance.SwipeGesture.Swiped -= SwipeGesture_Swiped;
            }
            base.OnDisable();
        }

        #endregion Unity Events

        private void SwipeGesture_Swiped(object sender, System.EventArgs e)
        {
            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.ORIGAMI_WING_BLOW);
            Blow();
        }

        private void Blow()
        {
            if (blowReady)
            {
                float strength = maxStrength;

                touchPositionEnd = touchTracking.currentTouch.touchPoint.Position;

                // For example, a drag from (100, 200) to (100, 100) gives 90, and because the end
                // is lower it becomes 270, straight down.
                angle = Vector2.Angle(touchPositionEnd - touchPositionOrigin, Vector2.right);
                if (touchPositionEnd.y < touchPositionOrigin.y)
                    angle = 360 - angle;

                // Zeroing velocity first makes every blow give the same speed regardless of the
                // current drift.
                mainRb2d.velocity = Vector2.zero;
                mainRb2d.AddForce(MathExtension.Direction(angle, true) * strength, ForceMode2D.Impulse);
                blowReady = false;
            }
        }

        /// <summary>
        /// Moves the particle object from the touch origin to the touch end over particlesTime
        /// seconds, then hides it.
        /// </summary>
        IEnumerator RunParticles()
        {
            windParticles.gameObject.SetActive(true);
            counter = 0;
            Vector2 origin = Camera.main.ScreenToWorldPoint(touchPositionOrigin);
            Vector2 end = Camera.main.ScreenToWorldPoint(touchPositionEnd);
            windParticles.transform.position = origin;
            float interpolation = 0;
            while (interpolation < 1)
            {
                float x = Mathf.Lerp(origin.x, end.x, interpolation);
                float y = Mathf.Lerp(origin.y, end.y, interpolation);
                windParticles.transform.position = new Vector2(x, y);
                counter += Time.deltaTime;
                // interpolation reaches 1 after particlesTime seconds of accumulated frame time,
                // which ends the loop.
                interpolation = counter / particlesTime;
                yield return null;
            }
            windParticles.gameObject.SetActive(false);
        }
    }
}
