/*
 * Drives a two-footed walker whose feet are pulled by TargetJoint2D targets. A new touch picks the
 * foot whose target is nearer, and while the touch lasts that foot is softly pulled toward it. The
 * pull is limited to maxSeparationFeet from the other foot, and gravity is flipped when the target
 * is in the upper half of the screen. On release, and every physics step for the idle foot, the
 * foot locks onto the closest ground surface with a stiff joint. Update ends the level when a foot
 * drops behind the left screen edge. Separately, one coroutine per spark position spawns spark
 * effects at random intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    public class MechaMovement : CreatureMovement
    {
        private Foot[] feet;

        [SerializeField]
        private ParticleSystem sparks;
        [SerializeField]
        private Transform[] positionSparks;
        [SerializeField]
        private float maxSeparationFeet = 48;
        [SerializeField]
        private float sparksMaxTimeFrequency = 3;
        [SerializeField, Range(0, 1)]
        private float sparksGenerationProvability = 0.5f;

        [SerializeField, Header("Internal References")]
        private Foot frontFoot;
        [SerializeField]
        private Foot backFoot;
        [SerializeField]
        private CircleCollider2D body;

        private ParticleSystem sparksInstance;

        private float DefaultGravityScale;
      

        /// <summary>
        /// Null whenever no foot is being dragged; FixedUpdate reads it only after checking
        /// currentFoot.
        /// </summary>
        private Foot otherFoot
        {
            get
            {
                if (currentFoot == frontFoot) return backFoot;
                if (currentFoot == backFoot) return frontFoot;
                return null;
            }
        }

        private Foot currentFoot;
        private TouchTracking touchTracking;


        void Awake()
        {
            // Foot.Init must run before anything else touches a foot, since it sets halfFootHeight
            // and TargetJoint.
            feet = new Foot[] { frontFoot, backFoot };
          
            backFoot.Init();
            frontFoot.Init();

            touchTracking = GetComponent<TouchTracking>();

            // Taken from the front foot and used as the magnitude for both feet when FixedUpdate
            // flips gravity.
            DefaultGravityScale = frontFoot.gravityScale;

            Physics2D.IgnoreCollision(body, frontFoot.Rb2d.GetComponent<Collider2D>());
            Physics2D.IgnoreCollision(body, backFoot.Rb2d.GetComponent<Collider2D>());

            // Each spark position gets a first wait between 0.1 s and sparksMaxTimeFrequency and
            // its own endless coroutine.
            sparkData = new SparkData[positionSparks.Length];

            for (int i = 0; i < positionSparks.Length; i++)
            {
                sparkData[i].timeFrequency = Random.Range(0.1f, sparksMaxTimeFrequency);
                sparkData[i].indexPostion = i;

                StartCoroutine(GenerateSparks(sparksMaxTimeFrequency, i));
            }
        }

        protected override void Start()
        {
            // Stops the feet from colliding with the creature's own collider and with each other,
            // so joint pulls are not blocked by the walker's own parts.
            Physics2D.IgnoreCollision(frontFoot.Rb2d.GetComponent<Collider2D>(), GetComponent<Collider2D>());
            Physics2D.IgnoreCollision(frontFoot.Rb2d.GetComponent<Collider2D>(), backFoot.Rb2d.GetComponent<Collider2D>());
            Physics2D.IgnoreCollision(backFoot.Rb2d.GetComponent<Collider2D>(), GetComponent<Collider2D>());
            Physics2D.IgnoreCollision(backFoot.Rb2d.GetComponent<Collider2D>(), frontFoot.Rb2d.GetComponent<Collider2D>());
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
            currentFoot = FindClosestTarget(obj.touchPoint);
            currentFoot.SetTouchPoint(obj.touchPoint);
        }

        private void TouchTracking_OnEndTracking(TouchTracking.TrackedTouch obj)
        {
            // The released foot's touch point is cleared and the foot is snapped to the nearest
            // surface before currentFoot is dropped.
            currentFoot.SetTouchPoint(null);
            currentFoot.Lock();
            currentFoot = null;
        }

        private Foot FindClosestTarget(TouchScript.TouchPoint currentTouch)
        {
            var touchPos = (Vector2)Camera.main.ScreenToWorldPoint(currentTouch.Position);

            // Compares against joint targets rather than foot bodies; on a tie the back foot is
            // chosen.
            if (Vector2.Distance(touchPos, frontFoot.TargetJoint.target) < Vector2.Distance(touchPos, backFoot.TargetJoint.target)) 
            {
                return frontFoot;
            }
            else 
            {
                return backFoot;
            }
        }

        void Update()
        {
            foreach (var foot in feet)
            {
                // A squeezed foot ends the level with CauseType.Other on every Update for as long
                // as it stays squeezed.
                if (foot.CheckSquezeed())
                {
                    Die(new CauseOfEndLevel(CauseType.Other, null));
                }
            }
        }

        void FixedUpdate()
        {
            var camRect = CameraExtension.WorldSpaceCameraRect(Camera.main);

            if (touchTracking.currentTouch != null && currentFoot != null) 
            {
                Vector2 real_touchPos = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);
                // Touch height is clamped between the ground and ceiling lines before the reach
                // limit is applied.
                real_touchPos.y = Mathf.Clamp(real_touchPos.y, Global.GroundY, Global.CeilY);

                Vector2 touchPos = real_touchPos;

                Vector2 direction = touchPos - otherFoot.Position;

                var separation = direction.magnitude;

                // Caps reach around the stationary foot. A touch 60 units away with
                // maxSeparationFeet 48 puts the target 48 units along the same direction.
                touchPos = otherFoot.Position + direction.normalized * Mathf.Min(separation, maxSeparationFeet);

                currentFoot.TargetJoint.target = touchPos;

                // Compared with the world y of the screen centre. A target above it gets negative
                // gravity, so the foot falls toward the ceiling and can stick there.
                if (currentFoot.TargetJoint.target.y > Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height / 2)).y)
                {
                    currentFoot.gravityScale = -DefaultGravityScale;
                }
                else
                {
                    currentFoot.gravityScale = DefaultGravityScale;
                }

                currentFoot.UpdateRotation();
            }

            foreach (var foot in feet)
            {
                // The dragged foot gets the soft joint (force 10000, damping 1, frequency 1 by
                // default). Every other foot is re-locked and held by the hard joint (30000, 2, 5)
                // each physics step.
                if (foot == currentFoot)
                {
                    foot.SetSoftTargetJoint();
                }
                else
                {
                    foot.Lock();
                    foot.SetHardTargetJoint();
                }

                var pos = (Vector3)foot.TargetJoint.target;

                // Targets are kept within the camera's horizontal extent so no foot is pulled off
                // either side.
                pos.x = Mathf.Clamp(pos.x, camRect.xMin, camRect.xMax);

                foot.TargetJoint.target = pos;
            }
        }

        [System.Serializable]
        private class Foot
        {
            /// <summary>
            /// Order matters: IsOnGroundOrCeiling checks below first and returns on the first hit.
            /// </summary>
            static readonly List<Vector2> directions = new List<Vector2>() { Vector2.down, Vector2.up };

            [SerializeField]
            private MechaFootRotation footRotation;
            [SerializeField]
            private Rigidbody2D rb2d;
            [SerializeField]
            private float softForce = 10000;
            [SerializeField]
            private float softRatio = 1;
            [SerializeField]
            private float softFrequency = 1;
            [SerializeField]
            private float hardForce = 30000;
            [SerializeField]
            private float hardRatio = 2;
            [SerializeField]
            private float hardFrequency = 5;

            /// <summary>
            /// Set by Init from the BoxCollider2D bounds; used as ray length and as the foot size
            /// in CheckSquezeed.
            /// </summary>
            private float halfFootHeight;

            public Rigidbody2D Rb2d
            {
                get { return rb2d; }
            }
            public Vector2 Position
            {
                get { return footRotation.transform.position; }
            }
            public TargetJoint2D TargetJoint { get; private set; }
            public float gravityScale { 
                get => rb2d.gravityScale;
                set => rb2d.gravityScale = value;
            }

            public void Init()
            {
                halfFootHeight = rb2d.GetComponent<BoxCollider2D>().bounds.size.y / 2.0f;
                TargetJoint = rb2d.GetComponent<TargetJoint2D>();
            }

            public bool IsOnGroundOrCeiling(float detectionBias = 0)
            {
                foreach (Vector2 direction in directions) 
                {
                    Debug.DrawLine(rb2d.position, rb2d.position + direction * (halfFootHeight + detectionBias), Color.yellow, 1);

                    if (Physics2D.Raycast(
                        rb2d.position, //Posicion donde empieza el rayo
                        direction,
                        halfFootHeight + detectionBias, //Longitud del rayo
                        Layers.GROUND.Mask
                    ))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// True once the foot's x plus its full height (2 × halfFootHeight) lies left of the
            /// camera's left edge, computed as camera x minus half the view width.
            /// </summary>
            public bool CheckSquezeed()
            {
                var camRect = CameraExtension.WorldSpaceCameraRect(Camera.main);
                float width = camRect.max.x - camRect.min.x;

                //Check if the foot is out of screen
                return Position.x + halfFootHeight * 2 < Camera.main.transform.position.x - width / 2;
            }

            public void UpdateRotation()
            {
                RaycastHit2D hit = FindClosestHit();

                // With no ground within reach, TargetRotation is cleared to null.
                if (hit)
                {
                    footRotation.TargetRotation = Quaternion.Euler(new Vector3(0, 0, hit.normal.Angle() - 90));
                }
                else
                {
                    footRotation.TargetRotation = null;
                }
            }

            private RaycastHit2D FindClosestHit()
            {
                RaycastHit2D hit = new RaycastHit2D();

                // Every child of footRotation is a ray origin, and each casts 4 units in the four
                // axis directions against GROUND.
                Vector2[] rayDirections = { Vector2.up, Vector2.down, Vector2.left, Vector2.right };

                // Starts at 4, matching the ray length, so any hit qualifies. Because of <=, a
                // later hit at equal distance replaces an earlier one.
                float closestDistance = rayDirections.Length;

                foreach (Transform rayOrigin in footRotation.transform)
                {
                    foreach (var dir in rayDirections)
                    {
                        var result = Physics2D.Raycast(rayOrigin.position, dir, 4.0f, Layers.GROUND.Mask);

                        if (result && result.distance <= closestDistance)
                        {
                            hit = result;
                            closestDistance = result.distance;
                        }
                    
                        Debug.DrawLine(rayOrigin.position, (Vector2)rayOrigin.position + dir * 4.0f, Color.red, 0, true);
                    }

                }
                // A default RaycastHit2D, which tests false, when no ray hit anything.
                return hit;
            }

            public void Lock()
            {
                RaycastHit2D hit = FindClosestHit();

                if (!hit)
                    hit = Physics2D.Raycast(rb2d.position, Vector2.down * Mathf.Sign(gravityScale), float.MaxValue, Layers.GROUND.Mask);

                if (hit)
                {
                    footRotation.TargetPosition = hit.point;
                    footRotation.TargetRotation = Quaternion.Euler(new Vector3(0, 0, hit.normal.Angle() - 90));
                }
            }

            [HideInInspector]
            internal void SetSoftTargetJoint()
            {
                TargetJoint.maxForce = softForce;
                TargetJoint.dampingRatio = softRatio;
                TargetJoint.frequency = softFrequency;
            }

            [HideInInspector]
            internal void SetHardTargetJoint()
            {
                TargetJoint.maxForce = hardForce;
                TargetJoint.dampingRatio = hardRatio;
                TargetJoint.frequency = hardFrequency;
            }

            /// <summary>
            /// Passing null, as on release, clears the touch point on MechaFootRotation.
            /// </summary>
            public void SetTouchPoint(TouchScript.TouchPoint touchPoint)
            {
                footRotation.TouchPoint = touchPoint;
            }
        }

        private struct SparkData
        {
            public int indexPostion;
            public float timeFrequency;
        }

        /// <summary>
        /// One entry per positionSparks element, holding that position's current wait.
        /// </summary>
        private SparkData[] sparkData;
      

        IEnumerator GenerateSparks(float timeFrequency, int indexPosition) 
        {
            while (true) 
            {
                // Reads the shared per-position wait on each loop, so a new value takes effect on
                // the next cycle.
                yield return new WaitForSeconds(sparkData[indexPosition].timeFrequency);

                // A spawn happens only when the draw exceeds sparksGenerationProvability, so at
                // 0.5 about half the waits end in sparks.
                if (Random.Range(0f, 1f) > sparksGenerationProvability) 
                {
                    sparksInstance = Instantiate(sparks);
                    sparksInstance.transform.SetPosition(positionSparks[indexPosition].position);
                    
                    // A new random wait is picked only after a spawn; otherwise the same interval
                    // repeats. sparksInstance keeps only the latest spawned system.
                    sparkData[indexPosition].timeFrequency = Random.Range(0.1f, sparksMaxTimeFrequency);
                }
            }
        }
    }
}
