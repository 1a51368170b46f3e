/*
 * Base class for creature movement. It gives the creature its starting velocity, offers ground,
 * ceiling and screen-area tests to subclasses, forwards death to the CreatureController and plays
 * the disappearance effect. Init stores the controller, sets every child rigidbody to interpolate,
 * runs the InitState hook and then reports readiness to the controller. Subclasses fill in empty
 * hooks such as OnCollision, Disappear and InitState, and set HasOwnDisappearanceEffect to take
 * over the disappearance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;
using System.Linq;

namespace MixyCreeps
{
    public abstract class CreatureMovement : MonoBehaviour
    {
        [SerializeField] protected float startVelocityFactor;
        [SerializeField] protected float startVelocityFactorAngle;
        [SerializeField] protected Transform targetToFollow; // It's the transform to follow when the camera is focused on the creature
        protected Rigidbody2D mainRb2d;

        protected float groundYOffset;
        
        public Transform TargetToFollow { get { return targetToFollow; } }

        protected CreatureController creatureController { get; private set; }
        /// <summary>
        /// Falls back to 0 when no controller or creature data is set, which makes the initial
        /// velocity zero.
        /// </summary>
        public float BaseSpeed
        {
            get
            {
                if (creatureController == null || creatureController.CreatureData == null)
                    return 0;
                return creatureController.CreatureData.Metadata.Asset.speed;
            }
        }

        public Rigidbody2D MainRb2d
        {
            get { return mainRb2d; }
        }

        public bool HasOwnDisappearanceEffect { get; protected set; }

        protected virtual void Start()
        {
            StartInitialVelocity(mainRb2d);
        }

        protected virtual void StartInitialVelocity(Rigidbody2D rb2d)
        {
            // A factor of zero or less leaves the rigidbody's current velocity untouched.
            if(startVelocityFactor > 0 && rb2d != null)
            {
                SetInitialVelocity(rb2d);
            } 
        }


        private void SetInitialVelocity(Rigidbody2D rb2d)
        {
            // The direction from startVelocityFactorAngle is scaled by speed times factor; for
            // example, speed 4 and factor 1.5 multiply it by 6.
            rb2d.velocity = MathExtension.Direction(startVelocityFactorAngle, true) * BaseSpeed * startVelocityFactor;
        }

        public void Init(CreatureController creatureController)
        {
            this.creatureController = creatureController;
            // Interpolation is to smooth the velocity change if the rigidbody moves set by another script. Otherwise it's calculeted on physics step and the movement delays
            if(this.creatureController != null)
            {
                var rigidBodies = this.creatureController.GetComponentsInChildren<Rigidbody2D>();
                foreach(Rigidbody2D rigidBody in rigidBodies)
                {
                    rigidBody.interpolation = RigidbodyInterpolation2D.Interpolate;
                }
            }

            InitState();

            this.creatureController.OnCreatureMovementReady();
        }

        protected virtual void InitState()
        {

        }

        protected virtual void OnEnable()
        {

        }


        protected virtual void OnDisable()
        {

        }

        public virtual void OnCollision(Item item)
        {

        }

        protected virtual void Disappear(Action onEnd)
        {
        }

        /// <summary>
        /// Picks the ray direction: with inverted gravity the ground test becomes a ceiling test.
        /// </summary>
        protected virtual bool IsOnGround(Vector2 position, bool invertedGravity)
        {
            return invertedGravity ? IsOnCeiling(position) : IsOnGround(position);
        }

        protected virtual bool IsOnGround(Vector2 position)
        {
            Debug.DrawLine(position, position + Vector2.down * groundYOffset, Color.yellow, 1f);

            RaycastHit2D coll = Physics2D.Raycast(position, Vector2.down, groundYOffset, Layers.GROUND.Mask);
            // The strict y test drops hits at the ray's own origin, such as when the ray starts
            // inside a ground collider.
            bool below = coll && coll.point.y < position.y;
            return below;
        }

        protected virtual bool IsOnCeiling(Vector2 position)
        {
            Debug.DrawLine(position, position + Vector2.up * groundYOffset, Color.blue, 1f);
            RaycastHit2D coll = Physics2D.Raycast(position, Vector2.up, groundYOffset, Layers.GROUND.Mask);
            bool above = coll && coll.point.y > position.y;
            return above;
        }

        public void Hide()
        {
            // Deactivates every child of the parent, this object included.
            foreach (Transform child in transform.parent)
                child.gameObject.SetActive(false);
        }

        protected bool IsInGameArea(Vector2 position)
        {
            var cameraRect = Camera.main.WorldSpaceCameraRect();
            // we don't take the upper and lower part of the screen, which are reserved for the gui
            cameraRect.yMin = Global.GroundY;
            cameraRect.yMax = Global.CeilY;
            // Rect.Contains counts a point on xMin or yMin as inside, but a point on xMax or yMax
            // as outside.
            return cameraRect.Contains(position);
        }

        protected bool IsInScreen(Vector2 position)
        {
            return Camera.main.WorldSpaceCameraRect().Contains(position);
        }

        protected float GetCameraWidth()
        {
            return Camera.main.WorldSpaceCameraRect().width;
        }

        /// <summary>
        /// Axis-aligned box overlap, with positions as centres and sizes as full extents. The
        /// strict comparisons make touching boxes count as apart: centres 0 and 1.5 with widths 2
        /// and 1 meet at x 1 and give false.
        /// </summary>
        protected bool IsColision(Vector2 position1, Vector2 position2, Vector2 size1, Vector2 size2)
        {
            return position1.x + size1.x / 2f > position2.x - size2.x / 2f && position1.x - size1.x / 2f < position2.x + size2.x / 2f
                && position1.y + size1.y / 2f > position2.y - size2.y / 2f && position1.y - size1.y / 2f < position2.y + size2.y / 2f;
        }

        public virtual void Die(CauseOfEndLevel cause)
        {
            creatureController.Die(cause);
        }

        public void PlayDisappearance(Action onEnd)
        {
            // Hiding comes first on both paths, so the effect plays after the creature's objects
            // are already inactive.
            Hide();
            if(HasOwnDisappearanceEffect)
            {
                Disappear(onEnd);
            }

            else
            {
                RunEndParticles(onEnd);
            }
        }

        public void RunEndParticles(Action onEnd)
        {
            ParticleSystem explosion = GameObject.Instantiate(ItemDatabase.Instance.DefaultKillPrefab);
            explosion.gameObject.SetActive(true);
            explosion.transform.SetPosition(new Vector2(TargetToFollow.transform.position.x, TargetToFollow.transform.position.y)); // Disappereance effect goes in the center of the creature
            explosion.Play();
            // Runs on the controller rather than here because Hide has already deactivated this
            // object, and Unity does not run coroutines on inactive objects.
            creatureController.StartCoroutine(CheckEndOfExplosion(explosion, onEnd));
        }

        private IEnumerator CheckEndOfExplosion(ParticleSystem particleSystem, Action onEnd)
        {
            // Polls once per frame and calls onEnd only once the particle system has stopped
            // emitting and all its particles are gone.
            while(particleSystem.IsAlive())
            {
                yield return null;
            }
            onEnd();
        }
    }
}
