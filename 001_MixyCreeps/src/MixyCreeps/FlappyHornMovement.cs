/*
 * Flappy-style flight with variable jump height. Touch events only set flags, and the next physics
 * step consumes them. A tap sets vertical speed to jumpLongSpeed, and a release caps upward speed
 * at jumpShortSpeed, so short taps give lower hops. Horizontal speed is held at BaseSpeed. Each
 * frame the body tilts toward its flight direction, and the wing's idle pose follows whether the
 * creature is rising. Taps also flap the wing, trigger a sound and sometimes spawn feathers.
 */
using UnityEngine;
using WelleVel;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class FlappyHornMovement : CreatureMovement
    {
        [Header("GameDesign")]
        
        [SerializeField] private float jumpLongSpeed = 6;
        [SerializeField] private float jumpShortSpeed = 3;                
        [SerializeField] private float maxRotationAngle = 50;
        [Range(0.001f, 0.9f)]
        [SerializeField] private float lerpSpeed = 0.5f;

        [Header("Internal References")]
        [SerializeField] private Rigidbody2D rigidBody2d;
        [SerializeField] private FlappyHornWing wing;
        [SerializeField] private ParticleSystem feather;
        ParticleSystem featherInstance;

        TouchTapping touchTapping;

        private float angle;
        private float targetAngle;

        private bool tapped;
        private bool untapped;

        void Awake()
        {
            mainRb2d = rigidBody2d;
            touchTapping = GetComponent<TouchTapping>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            touchTapping.OnBegan += TouchTapping_OnBegan;
            touchTapping.OnEnd += TouchTapping_OnEnd;
        }

        protected override void OnDisable()
        {
            touchTapping.OnBegan -= TouchTapping_OnBegan;
            touchTapping.OnEnd -= TouchTapping_OnEnd;
            base.OnDisable();
        }

        private void TouchTapping_OnBegan(Vector2 obj)
        {
            
            tapped = true;
            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.FLAPPY_HORN_FLAP);
            wing.Flutt();
            // Integer Range gives 0..999, so the roll above 700 (701..999) spawns a feather on
            // about 30% of taps, offset 5 right and 2 up from the body.
            float roll = UnityEngine.Random.Range(0, 1000);

            if (roll > 700)
            {
                featherInstance = Instantiate(feather);
                featherInstance.transform.SetPosition(new Vector2(mainRb2d.position.x + 5, mainRb2d.position.y + 2));
            }
        }

        private void TouchTapping_OnEnd(Vector2 obj, float duration)
        {
            untapped = true;
        }

        private void FixedUpdate()
        {            
            Vector2 velocity = mainRb2d.velocity;
            // Flags carry touch events into the physics step; if tap and release land in the same
            // step, speed is set to 6 and then capped to 3 (defaults).
            if (tapped)
            {
                tapped = false;
                velocity.y = jumpLongSpeed;
            }
            if (untapped)
            {
                untapped = false;
                // Only upward speed above the short-jump value is cut; a falling or slower-rising
                // body is left alone.
                if (velocity.y > jumpShortSpeed)
                    velocity.y = jumpShortSpeed;
            }

            velocity.x = BaseSpeed;
            mainRb2d.velocity = velocity;

        }

        private void Update()
        {            
            wing.SetIdleUP(mainRb2d.velocity.y >= 0);

            targetAngle = Mathf.Atan2(mainRb2d.velocity.y, mainRb2d.velocity.x) * Mathf.Rad2Deg;
            targetAngle = Mathf.Clamp(targetAngle, -maxRotationAngle, maxRotationAngle);
            // Eases a fixed fraction (lerpSpeed) of the way toward the clamped flight angle each
            // frame, so the turn rate depends on frame rate.
            angle = Mathf.LerpAngle(mainRb2d.transform.eulerAngles.z, targetAngle, lerpSpeed);

            mainRb2d.transform.eulerAngles = new Vector3(0, 0, angle);
        }

    }
    
}
