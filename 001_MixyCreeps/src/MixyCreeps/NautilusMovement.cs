/*
 * Steers a nautilus creature by taps. A tap sets targetAngle toward the touch in world space and
 * flips the y scale when the tap is left of the shell. Update then either snaps and fires at once
 * (instantRotation) or turns angle toward targetAngle at speedRotation per second; on arrival it
 * zeroes velocity and applies one impulse along the heading. FixedUpdate adds a steady thrust of
 * impulse/10 along the current angle every step.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class NautilusMovement : CreatureMovement
    {
        [SerializeField] bool instantRotation;
        [Header("GameDesign")]
        [SerializeField] float impulse = 500;
        [SerializeField] float speedRotation = 2000;

        TouchTapping touchTapping;
        /// <summary>
        /// Current heading in degrees, used by both the dash impulse and the continuous thrust.
        /// </summary>
        float angle;
        float targetAngle;
        float scale;

        /// <summary>
        /// Set by a tap and cleared once the impulse for that tap has been applied.
        /// </summary>
        bool addDelayedImpulse;

        #region Unity Events

        void Awake()
        {
            touchTapping = GetComponent<TouchTapping>();
            mainRb2d = GetComponent<Rigidbody2D>();
            scale = transform.localScale.x;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            touchTapping.OnBegan += TouchTapping_OnBegan;
        }

        protected override void OnDisable()
        {
            touchTapping.OnBegan -= TouchTapping_OnBegan;
            base.OnDisable();
        }

        private void TouchTapping_OnBegan(Vector2 obj)
        {
            Vector2 worldPosition = Camera.main.ScreenToWorldPoint(obj);

            Vector2 dif = (worldPosition - (Vector2)(transform.position));

            targetAngle = MathExtension.Angle(dif, true);
            transform.localScale = new Vector3(
                scale,
                Camera.main.ScreenToWorldPoint(obj).x < transform.position.x ? -scale : scale,
                scale);

            // Gradual turning maps negative targets into 0..360, e.g. -30 becomes 330. The turn
            // then moves by value, not by the shortest arc.
            if (!instantRotation && (targetAngle < 0))
            {
                targetAngle = 360 + targetAngle;
            }

            if (instantRotation)
            {
                angle = targetAngle;
                transform.eulerAngles = new Vector3(0, 0, angle);
            }

            addDelayedImpulse = true;
        }

        private void Update()
        {
            if (addDelayedImpulse)
            {
                //Evitar explosões de velocidade devido as baixas de performace dos 
                //celulares antigos. Može gerar bug caso a matemática não seja precisa.
                float angleVariation = speedRotation * Time.deltaTime;
                Vector2 direction = MathExtension.Direction(angle, true);

                if (instantRotation)
                {
                    mainRb2d.AddForce(direction * impulse, ForceMode2D.Impulse);
                    addDelayedImpulse = false;                    
                }
                else
                {
                    // Each frame moves angle by up to angleVariation and clamps on overshoot. For
                    // example, angle 100 and target 90 with speed 2000 and deltaTime 0.016 gives
                    // 68, which is clamped to 90 and fires.
                    if (angle > targetAngle)
                    {
                        angle -= angleVariation;
                        if (angle < targetAngle)
                        {
                            angle = targetAngle;

                            // Clearing velocity first makes each dash start from rest instead of
                            // adding to the previous motion.
                            mainRb2d.velocity = Vector3.zero;
                            mainRb2d.AddForce(direction * impulse, ForceMode2D.Impulse);

                            addDelayedImpulse = false;
                        }
                    }
                    else
                    {
                        angle += angleVariation;
                        if (angle > targetAngle)
                        {
                            angle = targetAngle;

                            mainRb2d.velocity = Vector3.zero;
                            mainRb2d.AddForce(direction * impulse, ForceMode2D.Impulse);

                            addDelayedImpulse = false;
                        }
                    }

                    transform.eulerAngles = new Vector3(0, 0, angle);
                }                    
            }
        }

        private void FixedUpdate()
        {            
            // Continuous force along the current heading, at one tenth of the dash impulse.
            mainRb2d.AddForce(MathExtension.Direction(angle, true) * (impulse / 10), ForceMode2D.Force);
        }

        #endregion Unity Events
    }
}
