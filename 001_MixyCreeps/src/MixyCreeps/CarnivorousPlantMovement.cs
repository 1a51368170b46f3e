/*
 * Swings the creature on a tentacle. Starting a touch casts a ray from the stem at a fixed angle,
 * and if it hits ground, the stem's rigidbody is pulled toward that hook point until the touch
 * ends. The root transform follows the stem body each frame, and LateUpdate stretches the tentacle
 * from it to the hook. The creature points at the hook while hooked and turns back afterwards, and
 * the jaw opens and closes on a sine wave the whole time.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CarnivorousPlantMovement : CreatureMovement
    {
        [SerializeField] private Rigidbody2D stemRb2D;
        [SerializeField] private Transform jaw;
        
        [Header("GameDesign")]
        [SerializeField] private float tentacleProjectionAngle = 60;
        [SerializeField] private float pullingForce = 100;
        
        [Header("GameDesign-Jaw")]
        [SerializeField] private float maxAngleJaw = -25;
        [SerializeField] private float jawSpeed = 3;
        [SerializeField] private float returnJawSpeed = 20;

        [Header("Internal References")]
        [SerializeField] private Transform tentaclePivot;
        [SerializeField] private Transform tentacle;
        [SerializeField] private Collider2D[] ignoresColiders;

        /// <summary>
        /// Current rotation in degrees; SetAngle aims it at the hook and UpdateAngle reduces it.
        /// </summary>
        private float angle;
        private float inc;
        
        private Vector2? hookPosition;

        private TouchTracking touchTracking;

        private void Awake()
        {
            touchTracking = GetComponent<TouchTracking>();

            // Starts unhooked with the tentacle hidden.
            DisableTentacle();
            
            // Every pair of listed colliders is set to ignore each other.
            for (int i = 0; i < ignoresColiders.Length; i++)
            {
                for (int j = 0; j < ignoresColiders.Length; j++)
                {
                    if (i != j)
                    {
                        Physics2D.IgnoreCollision(ignoresColiders[i], ignoresColiders[j]);
                    }
                }
            }
        }

        private void FixedUpdate()
        {
            if (hookPosition != null)
            {
                var delta = hookPosition.Value - stemRb2D.position;
                // The pull has constant strength, because the normalized direction makes the force
                // independent of distance.
                stemRb2D.AddForce(delta.normalized * pullingForce);
            }
        }

        private void Update()
        {
            // Keeps the root transform on the physics body, which moves on its own.
            transform.position = new Vector3(stemRb2D.position.x, stemRb2D.position.y, transform.position.z);
            MoveJaw();
            // While hooked, LateUpdate resets the angle through SetAngle after this decay, so the
            // turn back shows only after release.
            UpdateAngle();
        }

        private void LateUpdate()
        {
            if (hookPosition != null)
            {
                var delta = hookPosition.Value - stemRb2D.position;

                RotateAndScaleTentacleToward(delta);
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            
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
            hookPosition = FindHookPosition();

            if (hookPosition != null)
            {
                SetAngle(hookPosition.Value);
            }
        }

        private void TouchTracking_OnEndTracking(TouchTracking.TrackedTouch obj)
        {
            DisableTentacle();
        }

        private void DisableTentacle()
        {
            hookPosition = null;
            tentaclePivot.gameObject.SetActive(false);
        }

        private Vector2? FindHookPosition()
        {
            // The touch position is not used; the ray always leaves at tentacleProjectionAngle.
            var direction = MathExtension.Direction(tentacleProjectionAngle);
                
            // Unlimited range on the ground layer; a miss leaves the creature unhooked.
            var colliderHit2D = Physics2D.Raycast(stemRb2D.position, direction, float.MaxValue, Layers.GROUND.Mask);

            if (colliderHit2D)
            {
                return colliderHit2D.point;
            }

            return null;
        }

        private void RotateAndScaleTentacleToward(Vector2 delta)
        {
            tentaclePivot.gameObject.SetActive(true);

            tentaclePivot.position = new Vector3(transform.position.x, transform.position.y, tentaclePivot.position.z);

            tentaclePivot.rotation = Quaternion.Euler(0, 0, delta.Angle(true));

            var scale = tentacle.localScale;            
            // The tentacle's own local x offset is subtracted from the distance: 5 units to the
            // hook with a 0.5 offset gives an x scale of 4.5.
            scale.x = delta.magnitude - tentacle.localPosition.x;
            tentacle.localScale = scale;

            if (hookPosition != null)
            {
                SetAngle(hookPosition.Value);
            }
        }

        private void SetAngle(Vector2 hookPosition)
        {
            var delta =  hookPosition - (Vector2)transform.position;

            var angle = delta.Angle(true);
            this.angle = angle;
            transform.eulerAngles = new Vector3(0, 0, angle);
        }

        private void UpdateAngle()
        {
            // Only positive angles decay, at returnJawSpeed degrees per second, and the last step
            // can overshoot below zero: 0.1 with speed 20 and a 0.02 s frame becomes -0.3 and then
            // stays there.
            if (angle > 0)
            {
                angle -= returnJawSpeed * Time.deltaTime;
            }
            
            transform.eulerAngles = new Vector3(0, 0, angle);
        }

        private void MoveJaw()
        {
            inc += jawSpeed * Time.deltaTime;
                      
            // Maps the sine into 0..1, so the jaw swings between 0 and maxAngleJaw with a period
            // of 2 / jawSpeed seconds, about 0.67 s at the default of 3.
            var factor = (Mathf.Sin(inc * Mathf.PI) + 1) / 2;
            jaw.localRotation = Quaternion.Euler(new Vector3(0,0, factor * maxAngleJaw));
        }
    }
}
