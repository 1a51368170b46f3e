/*
 * Pushes the creature away from the player's finger. While a touch is tracked, each physics step
 * applies an impulse along the line from the touch to the creature, and the impulse grows stronger
 * the closer the touch is. The same step moves the wave particles to the touch point. Touch start
 * and end only post the repel sound start and stop notifications and place the particles.
 * Separately from any touch, a force pulls the creature rightward whenever it falls behind the
 * camera's x position.
 */
using Altator.MessageSystem;
using System;
using UnityEngine;

namespace MixyCreeps
{
    public class WanyudoMovement : CreatureMovement
    {
        [SerializeField]
        [Header("Internal References")]
        private ParticleSystem waveParticles;

        [Header("GameDesign")]
        [SerializeField]
        private float maxImpulse = 50;
        [SerializeField]
        private float speedCompensation = 1;
        private float timeBetweenParticles = 0.25f;

        private TouchTracking touchTracking;

        private float distance;
        private float maxDistance;

        private float currentImpulse;
        private float targetAngle;

        private float particleTimer;

        private void Awake()
        {
            touchTracking = GetComponent<TouchTracking>();
            mainRb2d = GetComponentInChildren<Rigidbody2D>();

            // The visible world width, read once here, is the range over which the impulse fades:
            // a touch a full screen width away gives zero push.
            maxDistance = Camera.main.WorldSpaceCameraRect().width;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed here and removed in OnDisable, so the handlers run only while the
            // component is enabled.
            touchTracking.OnStartTracking += TouchTracking_OnStartTracking;
            touchTracking.OnEndTracking += TouchTracking_OnEndTracking;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            touchTracking.OnStartTracking -= TouchTracking_OnStartTracking;
            touchTracking.OnEndTracking -= TouchTracking_OnEndTracking;
        }

        private void TouchTracking_OnStartTracking(TouchTracking.TrackedTouch obj)
        {
            EventManager.Instance.PostNotification(EventNames.START_FX, this, FX_CLIP.WANYUDO_REPEL);

            var screenTouchPosition = obj.touchPoint.Position;
            var worldTouchPosition = Camera.main.ScreenToWorldPoint(screenTouchPosition);

            waveParticles.transform.position = new Vector3(worldTouchPosition.x, worldTouchPosition.y,
                                                            waveParticles.transform.position.z);
        }

        private void TouchTracking_OnEndTracking(TouchTracking.TrackedTouch obj)
        {
            EventManager.Instance.PostNotification(EventNames.STOP_FX, this, FX_CLIP.WANYUDO_REPEL);
        }

        private void FixedUpdate()
        {
            if (touchTracking.currentTouch != null)
            {
                var screenTouchPosition = touchTracking.currentTouch.touchPoint.Position;
                var worldTouchPosition = Camera.main.ScreenToWorldPoint(screenTouchPosition);

                Vector2 direction = (Vector2)worldTouchPosition - (Vector2)mainRb2d.transform.position;
                waveParticles.transform.position = new Vector3(worldTouchPosition.x, worldTouchPosition.y,
                                                                waveParticles.transform.position.z);

                // Counts down in fixed steps and emits one particle each time it drops below zero.
                // At 0.25 this is about four particles per second. The else branch resets it to 0,
                // so a new touch emits on its first step.
                particleTimer -= Time.fixedDeltaTime;
                if (particleTimer < 0)
                {
                    waveParticles.Emit(1);
                    particleTimer = timeBetweenParticles;
                }

                // Adding a half turn to the angle of the touch-to-creature offset flips it, so the
                // push points from the finger toward the creature.
                targetAngle = direction.Angle(true) + 180;
                distance = Vector3.Distance((Vector2)worldTouchPosition, mainRb2d.transform.position);

                // Linear falloff: with maxDistance 10 and maxImpulse 50, a touch 4 units away
                // gives (10 - 4) * 50 / 10 = 30, and a touch right on the creature gives the full
                // 50.
                var normalizedDistance = maxDistance - Math.Abs(distance);
                currentImpulse = (normalizedDistance * maxImpulse) / maxDistance;

                mainRb2d.AddForce(MathExtension.Direction(targetAngle, true) * currentImpulse, ForceMode2D.Impulse);
            }
            else
            {
                particleTimer = 0;
            }

            // Positive only when the creature is left of the camera centre. The force scales with
            // the lag, so 2 units behind with speedCompensation 1 adds a force of 2 this step.
            var distanceX = Camera.main.transform.position.x - mainRb2d.transform.position.x;
            if (distanceX > 0)
            {
                mainRb2d.AddForce(Vector3.right * distanceX * speedCompensation);
            }
        }

        private float GetVelocityMidle()
        {
            return (Math.Abs(mainRb2d.velocity.x) + Math.Abs(mainRb2d.velocity.y)) / 2;
        }
    }
}
