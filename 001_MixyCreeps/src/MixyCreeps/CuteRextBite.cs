/*
 * Turns the rex's head toward a tap and bites. A tap while Idle sets a clamped target angle and
 * moves to ToBite. Update rotates toward that target at rotationSpeed degrees per second. Once the
 * target is reached, putAction starts the bite animation (Bite) or finishes returning (Idle).
 * EndBite, called from outside this class, sends the head back to 0 through ToIdle.
 */
using UnityEngine;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class CuteRextBite : CreatureMovement
    {
        [Header("GameDesign")]
        [SerializeField] private float rotationSpeed = 1000;
        [SerializeField] private float maxRotationAngle = 80;



        Animator animator;
        TouchTapping touchTapping;
        [SerializeField] private float angle;
        [SerializeField] private float targetAngle;
        /// <summary>
        /// Bite cycle: Idle → ToBite (rotating) → Bite (animating) → ToIdle (rotating back) → Idle.
        /// </summary>
        public ActionState actState;

        public enum ActionState
        {
            Idle,
            ToBite,
            Bite,
            ToIdle
        }
        void Awake()
        {
            touchTapping = GetComponent<TouchTapping>();
            animator = GetComponent<Animator>();
            actState = ActionState.Idle;
        }

        private void Update()
        {
            updateAngle();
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

        void TouchTapping_OnBegan(Vector2 obj)
        {
            // Taps are ignored unless idle, so a bite cannot be restarted midway.
            if (actState == ActionState.Idle)
            {
                Vector2 tapPosition = Camera.main.ScreenToWorldPoint(obj);
                Vector2 dir = tapPosition - (Vector2)this.transform.position;
                // The tap direction is clamped to ±maxRotationAngle, e.g. a tap straight up gives
                // 80 with defaults. The rotation restarts from 0.
                targetAngle = Mathf.Clamp(dir.Angle(), -maxRotationAngle, maxRotationAngle);
                angle = 0;
                actState = ActionState.ToBite;
            }
        }

        public void EndBite()
        {
            // Only EndBite leaves Bite; until it is called the head stays at its target angle.
            animator.SetBool("isBite", false);
            actState = ActionState.ToIdle;
            targetAngle = 0;

        }

        void updateAngle()
        {
            // Exact equality is reliable here because both branches snap angle onto targetAngle
            // when they would pass it. At 1000°/s a 60° turn takes 0.06 s.
            if (angle != targetAngle)
            {
                if (angle > targetAngle)
                {
                    angle -= rotationSpeed * Time.deltaTime;

                    if (angle < targetAngle)
                        angle = targetAngle;
                }
                else if (angle < targetAngle)
                {
                    angle += rotationSpeed * Time.deltaTime;

                    if (angle > targetAngle)
                        angle = targetAngle;
                }

                transform.eulerAngles = new Vector3(0, 0, angle);
            }
            else
            {
                // Runs every frame the angle is on target, but changes state only in ToBite or
                // ToIdle.
                putAction();
            }
        }

        void putAction()
        {
            if (actState == ActionState.ToBite)
            {
                actState = ActionState.Bite;
                animator.SetBool("isBite", true);
            }
            else if (actState == ActionState.ToIdle)
            {
                actState = ActionState.Idle;
            }
        }
    }


}
