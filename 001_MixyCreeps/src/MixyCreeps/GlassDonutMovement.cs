/*
 * Runs the rolling creature forward with tap-controlled jumps. A tap jumps at once when allowed;
 * otherwise it is buffered and carried out on landing if it is recent enough. Releasing the touch
 * in the air cuts the rise short. Update detects landings, resets the jump count and plays a
 * squash scaled by the fall from the apex that FixedUpdate records. FixedUpdate also sets the
 * horizontal speed so the body drifts toward an ideal offset from the camera's left edge.
 */
using Characters;
using DG.Tweening;
using UnityEngine;

namespace MixyCreeps
{
    public class GlassDonutMovement : CreatureMovement
    {
        [SerializeField] private GameObject body;
        [SerializeField] private Transform bodyDeformer;
        [SerializeField] private Transform bodyContainer;
        [SerializeField] private Transform[] bodyElements;
        [SerializeField] private ParticleSystem confetti;
        private ParticleSystem confettiInstance;
        
        private CircleCollider2D col;
        
        [Header("GameDesign")]
        [SerializeField] private float jumpLongSpeed = 6f;
        [SerializeField] private float jumpShortSpeed = 3f;
        [SerializeField] private int numberJumps = 2;
        [SerializeField] private float toleranceSaveJumpTime = 0.5f;

        private float saveTime;
        private bool requestJump;
        private int countJump;
        
        private bool collisionEnter;
        
        private TouchTapping touchTapping;

        private Tween punch;
        
        private float maxFallingHeight;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // touchTapping is fetched in Awake, which Unity runs before OnEnable, so it is set by
            // the time these handlers are added.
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
            // With numberJumps 2 the air test is countJump < 1, so an airborne tap jumps only if
            // no jump was made since the last grounded frame; a jump from the ground already sets
            // the count to 1.
            if (IsOnGround(col.transform.position) || countJump < (numberJumps - 1))
            {
                Jump();
            }
            else
            {
                // Buffered: Update performs the jump on landing if the landing comes within
                // toleranceSaveJumpTime of this tap.
                saveTime = Time.time;
                requestJump = true;
            }
        }

        private void TouchTapping_OnEnd(Vector2 obj, float duration)
        {
            if (IsOnGround(col.transform.position) == false)
            {
                // Capping upward speed at jumpShortSpeed on release gives a lower jump for short
                // taps; falling speed is left alone.
                if (mainRb2d.velocity.y > jumpShortSpeed)
                {
                    mainRb2d.velocity = new Vector2(mainRb2d.velocity.x, jumpShortSpeed);
                }
            }
        }
        
        private void Awake()
        {
            mainRb2d = body.GetComponentInChildren<Rigidbody2D>();
            col = body.GetComponentInChildren<CircleCollider2D>();
            touchTapping = GetComponent<TouchTapping>();
            groundYOffset = col.radius;
        }

        private void Update()
        {
            if (IsOnGround(col.transform.position))
            {
                // Plays the landing squash only on the first grounded frame.
                if (collisionEnter == false)
                {
                    collisionEnter = true;
                    PunchFall();
                }
                
                countJump = 0;
                // An expired request stays set but cannot pass the time check again until a new
                // tap refreshes saveTime.
                if (requestJump && Time.time - saveTime < toleranceSaveJumpTime)
                {
                    requestJump = false;
                    Jump();
                }
            }
            else
            {
                collisionEnter = false;
            }

            foreach (var bodyElement in bodyElements)
            {
                // Rolling without slipping: the angular speed is velocity over radius in radians
                // per second, negated so that moving right turns the body clockwise.
                bodyElement.Rotate(new Vector3(0, 0, -mainRb2d.velocity.x / col.radius * Mathf.Rad2Deg) * Time.deltaTime);
            }
        }

        private void FixedUpdate()
        {
            // Reset while rising; the first physics step with no upward velocity stores the
            // current height as the apex of the fall.
            if (mainRb2d.velocity.y > 0)
            {
                maxFallingHeight = 0;
            }
            else if(maxFallingHeight == 0)
            {
                maxFallingHeight = MainRb2d.position.y;
                Debug.Log("maxFallingHeight = " + maxFallingHeight);
            }
            
            
            var velocity = MainRb2d.velocity;

            var aceleration = 0f;

            var currentCameraCornerX = Camera.main.transform.position.x - GetCameraWidth() / 2;
            var currentCreaturecontrollerMaxoffsetX = currentCameraCornerX + creatureController.GetIdealOffsetX.Invoke();
            var currentCreatureControllerDiff = currentCreaturecontrollerMaxoffsetX - body.transform.position.x;
            // The correction is proportional to the distance from the ideal position. A body at
            // the camera's left edge has a difference equal to the ideal offset and gains
            // BaseSpeed / 2. With BaseSpeed 4, an ideal offset of 2 and the body 1 unit behind, it
            // gains 1, for a speed of 5; a body ahead of the ideal position is slowed.
            aceleration = currentCreatureControllerDiff * (BaseSpeed * 0.5f) / creatureController.GetIdealOffsetX.Invoke();
            
            velocity.x = BaseSpeed + aceleration;
                
            MainRb2d.velocity = velocity;
        }

        private void Jump()
        {
            PunchJump();
            mainRb2d.velocity = new Vector2(mainRb2d.velocity.x, jumpLongSpeed);
            countJump++;
        }

        private void PunchFall()
        {
            // Finishing and killing the previous punch keeps deformations from stacking on
            // bodyDeformer.
            if(punch != null)
            {
                punch.Complete();
                punch.Kill();
            }

            var heightLevel = MainRb2d.position.y;

            // The drop since the apex is divided by CeilY minus the body's diameter and clamped to
            // 0..1; the square root below strengthens small falls, so a fall of 0.25 gives a punch
            // of (0.15, -0.15).
            var fall = Mathf.Clamp01((maxFallingHeight - heightLevel) / (Global.CeilY - col.radius * 2));
            var punchScale = new Vector3(.3f, -.3f, 1) * Mathf.Pow(fall, 0.5f);
            punchScale.z = 1;

            punch = bodyDeformer.DOPunchScale(punchScale, 1, 4, 1);

            // Confetti spawns only for falls above 0.2, and not while an earlier instance is still
            // playing.
            if (confettiInstance == null || confettiInstance.isPlaying == false)
            {
                if (fall > 0.2)
                {
                    confettiInstance = Instantiate(confetti);
                    
                    confettiInstance.transform.SetPosition(bodyContainer.transform.position);
                 }
            }
        }
        
        private void PunchJump()
        {
            if(punch != null)
            {
                punch.Complete();
                punch.Kill();
            }

            punch = bodyDeformer.DOPunchScale(new Vector3(-.2f, .2f, 1), .5f, 4, 1);
        }
    }
}
