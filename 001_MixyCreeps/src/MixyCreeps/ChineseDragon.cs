/*
 * Moves a segmented dragon whose head flies rightward at a speed set by its screen position,
 * tilting up while a touch is held and down otherwise. The tilt follows a three-state machine.
 * Free lets input change the angle within ±maxRotationAngle. Dec and Inc are entered when the head
 * reaches the ceiling or the ground, and they ease the angle back to zero before returning to
 * Free. Each body segment uses a TargetJoint2D to trail the segment ahead of it, so the chain
 * follows the head with increasingly loose joints.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class ChineseDragonBody : MonoBehaviour
    {
        private Transform targetTrans;
        private TargetJoint2D targetJoin;

        private float width = 2;

        /// <summary>
        /// Must run before this segment's first Update, which reads both fields set here;
        /// ChineseDragonMovement.Awake calls it for each segment.
        /// </summary>
        public void Init(Transform targetTrans, float frequency)
        {
            targetJoin = GetComponent<TargetJoint2D>();
            GetComponent<TargetJoint2D>().frequency = frequency;
            this.targetTrans = targetTrans;
        }

        private void Update()
        {
            // The joint target sits 2 × 1.25 = 2.5 world units left of the leader at the leader's
            // height, so every segment trails behind and level with the one ahead.
            targetJoin.target = new Vector2(targetTrans.position.x - width * 1.25f, targetTrans.position.y);
        }
    }

    public class ChineseDragonMovement : CreatureMovement
    {
        [SerializeField, Header("Internal References")]
        private GameObject bodyParts;
        [SerializeField]
        private GameObject head;
        [SerializeField]
        private PaperDragonJaw jaw;
        [SerializeField, Header("GameDesign")]
        private float maxRotationAngle = 40;
        [SerializeField]
        private float speedRotation = 160;

        [SerializeField]
        private float frequency = 1.2f;
        [SerializeField]
        private float frequencyDecrement = 0.15f;
        
        private float initialAngle;
        private PolygonCollider2D col;
        /// <summary>
        /// Head tilt in degrees, positive meaning nose up; Update applies it as the head's z
        /// rotation and FixedUpdate turns it into vertical velocity.
        /// </summary>
        public float angle;
        private TouchTracking touchTracking;

        public enum AngleState
        {
            Free,
            Inc,
            Dec
        }
        public AngleState angleState;

        void Awake()
        {
            touchTracking = GetComponent<TouchTracking>();
            mainRb2d = head.GetComponent<Rigidbody2D>();
            col = head.GetComponent<PolygonCollider2D>();
            // Vertical reach for IsOnCeiling and IsOnGround: 0.8 of the head collider's full
            // height, measured above or below the head's pivot.
            groundYOffset = (col.bounds.max.y - col.bounds.min.y) * 0.8f;
            var bodyCount = bodyParts.GetComponentsInChildren<ChineseDragonBody>().Length;
            // Segments are taken in GetComponentsInChildren order. Segment 0 trails the head and
            // each later one trails the one before. With the defaults, frequencies run 1.2, 1.05,
            // 0.9, and so on, so joints soften toward the tail.
            for (int i = 0; i < bodyCount; i++)
            {
                if (i == 0)
                {
                    bodyParts.GetComponentsInChildren<ChineseDragonBody>()[i].Init(mainRb2d.transform, frequency);
                }
                else
                {
                    bodyParts.GetComponentsInChildren<ChineseDragonBody>()[i].Init(bodyParts.GetComponentsInChildren<ChineseDragonBody>()[i - 1].transform, frequency - (i * frequencyDecrement));
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            touchTracking.OnStartTracking += TouchTracking_OnStartTracking;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            touchTracking.OnStartTracking -= TouchTracking_OnStartTracking;
        }

        private void TouchTracking_OnStartTracking(TouchTracking.TrackedTouch obj)
        {
            // The turn effect plays only when input can actually steer, not during Dec or Inc
            // recovery.
            if (angleState == AngleState.Free)
            {
                Altator.MessageSystem.EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.DRAGON_TURN);
            }
        }

        void Update()
        {
            switch (angleState)
            {
                // Recovery after a ceiling contact: input is ignored until the angle has come back
                // down to zero.
                case AngleState.Dec:
                    if (angle > 0)
                    {
                        angle -= speedRotation * Time.deltaTime;
                    }
                    else
                    {
                        angle = 0;
                        angleState = AngleState.Free;
                    }
                    break;

                // Mirror of Dec, entered after a ground contact while tilted down.
                case AngleState.Inc:
                    if (angle < 0)
                    {
                        angle += speedRotation * Time.deltaTime;
                    }
                    else
                    {
                        angle = 0;
                        angleState = AngleState.Free;
                    }
                    break;

                case AngleState.Free:
                    if (touchTracking.currentTouch != null)
                    {
                        // At the default 160 degrees per second the tilt sweeps from 0 to the 40
                        // degree limit in 0.25 s. At the ceiling or ground the angle is simply
                        // held rather than pushed further.
                        if (!IsOnCeiling(mainRb2d.transform.position))
                        {
                            angle += speedRotation * Time.deltaTime;
                        }
                    }
                    else
                    {
                        if (!IsOnGround(mainRb2d.transform.position))
                        {
                            angle -= speedRotation * Time.deltaTime;
                        }
                    }

                    angle = Mathf.Clamp(angle, -maxRotationAngle, maxRotationAngle);
                    break;
            }

            mainRb2d.transform.eulerAngles = new Vector3(0, 0, angle);

            // Runs after the new angle is applied, so a contact detected now switches the state
            // for the next frame.
            CheckColisions();
        }

        private void CheckColisions() 
        {
            if (angleState == AngleState.Free)
            {
                // Leaves Free only when the tilt points into the surface already reached, so
                // tilting away from it stays under player control.
                if (angle > 0 && IsOnCeiling(mainRb2d.transform.position))
                {
                    angleState = AngleState.Dec;
                }

                if (angle < 0 && IsOnGround(mainRb2d.transform.position))
                {
                    angleState = AngleState.Inc;
                }
            }
        }

        void FixedUpdate()
        {
            float _angle = angle * Mathf.Deg2Rad;

            var mid = Screen.width * 0.4f;
            // Horizontal boost is proportional to how far the head is from 40% of screen width. A
            // head at 20% gives (0.4−0.2)/0.4 = 0.5, so the acceleration is 2.5·BaseSpeed and the
            // x speed is 3.5·BaseSpeed. A head past 40% gets a negative boost that slows it.
            var acceleration = BaseSpeed * 5 * (mid - Camera.main.WorldToScreenPoint(new Vector3(mainRb2d.transform.position.x, 0)).x) / mid;

            //Apply velocity directly
            mainRb2d.velocity = new Vector2(BaseSpeed + acceleration, BaseSpeed / Mathf.Cos(_angle) * Mathf.Sin(_angle));
        }

        protected override bool IsOnCeiling(Vector2 position)
        {
            var height = groundYOffset;

            Debug.DrawLine(mainRb2d.transform.position, (Vector2)mainRb2d.transform.position + Vector2.up * height, Color.blue, 1);

            // True once the head pivot is within groundYOffset of Global.CeilY or above it.
            return mainRb2d.transform.position.y + height >= Global.CeilY;
        }

        protected override bool IsOnGround(Vector2 position)
        {
            var height = groundYOffset;

            Debug.DrawLine(mainRb2d.transform.position, (Vector2)mainRb2d.transform.position + Vector2.down * height, Color.yellow, 1);

            return mainRb2d.transform.position.y - height <= Global.GroundY;
        }
        
        public override void OnCollision(Item item)
        {
            // Only a level or downward-tilted head bites into a Wall; hitting one while tilted up
            // triggers nothing here.
            if (item is Wall)
            {
                if (angle <= 0)
                {
                    jaw.StartEating();
                }
            }
        }
    }
}
