/*
 * Drives the cuckoo-clock projectile once the cannon fires it. Init caches components and hides
 * the object. Shoot activates and launches it. After that, the owner calls Run every frame and
 * Control every physics step. Run steers the tilt, ends the run when speed drops below dyingSpeed
 * and stretches the sprite with speed. Control spends the turbo bar while a touch is held, then
 * applies drag and a speed cap. LateUpdate toggles the flame aura and its sound. Impulse and
 * Destroy are collision responses called by the owner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Altator.MessageSystem;



namespace MixyCreeps
{
    public class CuckkoClockBullet : MonoBehaviour
    {
        
        [Header("GameDesign")]
        [SerializeField] private float maxAngle = 35;
        [SerializeField] private float forceImpulseMine = 100;
        [SerializeField] private float forceTorqueMine = 20;
        [SerializeField] private float turboSpeed = 20;
        [SerializeField] public float maxSpeed = 10;
        [SerializeField] private float horizontalFriction = 0.995f;
        [SerializeField] private float angleLerpSpeed = 10;
        [SerializeField] private float penaltyBar = 0.25f;
        [SerializeField] private float verticalBoost = 50;
        [SerializeField] private float dyingSpeed = 1;     
        [SerializeField] private Vector2 SpeedSizeModification=Vector2.zero;

        public CircleCollider2D col2d { get; private set; }
        public Rigidbody2D rb2d { get; private set; }

        /// <summary>
        /// Threshold for "fast" flight, used for tilting, the aura and the wall-death check; with
        /// maxSpeed 10 it is 7.
        /// </summary>
        public float fastSpeed { get { return maxSpeed * 0.7f;} }

        [Header("Internal References")]
        [SerializeField] private CuckooClockTurboBar turboBar;
        [SerializeField] private FireAuraDirectioncontroller fireAura;
       
        public bool isTurbo { get; private set; }

        private float angle;
        private SpriteRenderer aura;

        /// <summary>
        /// Must run before any other member, since rb2d, col2d and aura are only assigned here.
        /// Deactivating the object keeps LateUpdate from running until Shoot enables it.
        /// </summary>
        public void Init()
        {
            col2d = GetComponent<CircleCollider2D>();
            rb2d = GetComponent<Rigidbody2D>();
            aura = fireAura.GetComponent<SpriteRenderer>();
            fireAura.Init(this);
            
            turboBar.gameObject.SetActive(false);
            aura.enabled = false;
            gameObject.SetActive(false);
        }

        public void Run(bool isOnGround, Action OnDead)
        {
            // Below dyingSpeed the run is over: the turbo bar object is destroyed and the owner's
            // death callback runs.
            if(rb2d.velocity.magnitude < dyingSpeed)
            {
                Destroy(turboBar.gameObject);
                OnDead();
            }
            else
            {
                // During turbo, Control owns the angle, so the velocity-derived angle is only
                // taken when coasting.
                if (isTurbo == false)
                    angle = rb2d.velocity.Angle();

                if (isOnGround == false)
                {
                    // Only when airborne, moving right at fast speed and not spinning
                    // counterclockwise does the body tilt halfway toward its flight direction each
                    // frame, clamped to ±maxAngle.
                    if (rb2d.velocity.x >= fastSpeed && rb2d.angularVelocity <= 0)
                    {                  
                        float l_angle = Mathf.Atan2(rb2d.velocity.y, rb2d.velocity.x) * Mathf.Rad2Deg;
                        l_angle = Mathf.Clamp(l_angle, -maxAngle, maxAngle);
                        angle = Mathf.LerpAngle(transform.eulerAngles.z, l_angle, 0.5f);
                        transform.eulerAngles = new Vector3(0, 0, angle);
                    }
    
                }
            }

            fireAura.Run();
            turboBar.Run();

            // p maps speed from fastSpeed..maxSpeed to 0..1, e.g. 8.5 with 7..10 gives 0.5, so
            // scale becomes (1 + 0.5·x, 1 − 0.5·y); Mathf.Lerp clamps p, so slower flight keeps
            // scale 1.
            float p = (rb2d.velocity.magnitude - fastSpeed) / (maxSpeed - fastSpeed);
            float newX = Mathf.Lerp(0f, SpeedSizeModification.x, p);
            float newY = Mathf.Lerp(0f, SpeedSizeModification.y, p);

            transform.localScale = new Vector2(1f + newX, 1f - newY);
        }

        public void Control(bool isTouching, float dt)
        {
            // Turbo needs both a held touch and fuel; the bar drains penaltyBar per second, so
            // 0.25 empties a full bar in 4 seconds.
            if (isTouching && turboBar.IsEmpty() == false)
            {
                turboBar.Penalty(dt, penaltyBar);

                // Target heading depends on height: at y = 0 it is 35 + 50 = 85°, at y = CeilY it
                // is −35 + 50 = 15° (defaults), so thrust points lower the higher the bullet
                // flies.
                float l_angle = Mathf.LerpAngle(-maxAngle, maxAngle, Mathf.Clamp01(1 - transform.position.y / Global.CeilY)) + verticalBoost;

                angle = Mathf.LerpAngle(angle, l_angle, dt * angleLerpSpeed);

                isTurbo = true;

                Vector2 direcction = angle.Direction();
                // Spin is cancelled so the thrust direction is not fought by leftover torque.
                rb2d.angularVelocity = 0;
                rb2d.AddForce(direcction * turboSpeed, ForceMode2D.Force);

            }
            else
                isTurbo = false;

            // Drag proportional to horizontal speed, applied every step whether or not turbo is
            // on.
            rb2d.AddForce(Vector2.left * rb2d.velocity.x * horizontalFriction);
            // Caps speed at maxSpeed while keeping direction; a zero velocity stays zero because
            // its normalized vector is zero.
            rb2d.velocity = rb2d.velocity.normalized * Mathf.Clamp(rb2d.velocity.magnitude, 0, maxSpeed);
        }

        void LateUpdate()
        {
            // The aura flag is compared before changing, so START_FX and STOP_FX are posted once
            // per transition rather than every frame.
            if (rb2d.velocity.x < fastSpeed)
            {
                if (aura.enabled == true)
                {
                    aura.enabled = false;
                    EventManager.Instance.PostNotification(EventNames.STOP_FX, this, FX_CLIP.CUCKOO_FLAMES);
                }
            }
            else
            {
                if (aura.enabled == false)
                {
                    aura.enabled = true;
                    EventManager.Instance.PostNotification(EventNames.START_FX, this, FX_CLIP.CUCKOO_FLAMES);
                }
            }
        }

        public void SetDyingSpeed(float dyingSpeed)
        {
            this.dyingSpeed = dyingSpeed;
        }

        internal void Impulse()
        {
            // Velocity is reset so the bounce is the same regardless of incoming speed; half the
            // time a spin torque is added.
            rb2d.velocity = Vector3.zero;

            if (UnityEngine.Random.value > 0.5f)
                rb2d.AddTorque(forceTorqueMine);

            // Bounce angle falls linearly with height: 35° at y = 0, 0° at half CeilY, −35° at
            // CeilY.
            float l_angle = 35 - rb2d.transform.position.y * 70 / Global.CeilY;
            Vector2 direcction = l_angle.Direction();
            rb2d.AddForce(direcction * forceImpulseMine, ForceMode2D.Impulse);
            
        }

        internal void Destroy()
        {
            Destroy(turboBar.gameObject);
        }

        internal void Shoot(Vector2 position, float angle, float force)
        {
            gameObject.SetActive(true);
            // The turbo bar captures its offset from the bullet here, before the bullet is moved,
            // so the bar keeps its placed distance from it.
            turboBar.Init(transform);
            transform.SetPosition(position);
            transform.eulerAngles = new Vector3(0, 0, angle);
            Vector2 direcction = angle.Direction();
            rb2d.AddForce(direcction * force, ForceMode2D.Impulse);

        }


    }
}
