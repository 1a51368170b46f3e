/*
 * Steers a balloon through a pair of TargetJoint2D links toward the held touch. Update makes
 * headTargetJoint chase target and targetJoint chase the head joint, and copies the head's
 * rotation onto target. FixedUpdate pushes targetBody toward the touch with a fixed-size impulse
 * each step, or only sets its velocity to BaseSpeed along x once IsColision reports the touch
 * against a crossDiametre area around it. When a touch starts, one spark system spawns at each
 * positionSparks transform and a TRIGGER_FX notification carrying BALLON_ON_DOWN is posted.
 */
using UnityEngine;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class BalloonMovement : CreatureMovement
    {
        [SerializeField][Header("GameDesign")]
        float force = 40.0f;
        [SerializeField]
        float crossDiametre = 6.0f;

        [SerializeField][Header("Internal References")]
        TargetJoint2D headTargetJoint;
        [SerializeField]
        TargetJoint2D targetJoint;
        [SerializeField]
        Transform target;
        [SerializeField]
        Rigidbody2D targetBody;

        [SerializeField]
        ParticleSystem sparks;
        [SerializeField]
        Transform[] positionSparks;

        ParticleSystem sparksInstance;

        float balloonSize;

        TouchTracking touchTracking;

        void Awake()
        {
            touchTracking = this.GetComponent<TouchTracking>();
            // World-space height of target's sprite, read from its renderer bounds once at Awake.
            balloonSize = target.GetComponent<SpriteRenderer>().bounds.max.y - target.GetComponent<SpriteRenderer>().bounds.min.y;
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

        void TouchTracking_OnStartTracking (TouchTracking.TrackedTouch obj)
        {
            GenerateSparks();


            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.BALLON_ON_DOWN);
        }

        void Update()
        {
            // The joint targets are refreshed every frame because the transforms they chase keep
            // moving under physics.
            headTargetJoint.target = new Vector2(target.position.x, target.position.y);
            target.transform.rotation = headTargetJoint.transform.rotation;

            // Runs after the head joint's target is set, so the body joint chases the head joint's
            // current position.
            targetJoint.target = new Vector2(headTargetJoint.transform.position.x, headTargetJoint.transform.position.y);
        }

        void LateUpdate()
        {
        }

        void FixedUpdate()
        {
            if (touchTracking.currentTouch != null)
            {
                Vector2 cameraTouch = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);

                // Reaching the touch replaces the velocity outright, so leftover push is dropped
                // and the body drifts right at BaseSpeed.
                if (IsColision(cameraTouch, targetBody.transform.position, new Vector2(0,0), new Vector2 (crossDiametre, crossDiametre)))
                {
                    targetBody.velocity = new Vector3(BaseSpeed, 0);
                }
                else
                {
                    Vector2 direcction = cameraTouch - (Vector2)targetBody.transform.position;
                    // imp is built from the offset's angle alone, so the distance to the touch
                    // does not change the impulse's size.
                    Vector2 imp = MathExtension.Direction(direcction.Angle(true), true);

                    // An impulse lands on every physics step while the touch is held and the body
                    // has not reached it, so speed keeps building.
                    targetBody.AddForce(imp * force, ForceMode2D.Impulse);                    
                }
            }
        }

        void GenerateSparks()
        {
            for(int i = 0; i < positionSparks.Length; i++)
            {
                // Each pass overwrites sparksInstance, so the field keeps only the last spawned
                // system.
                sparksInstance = Instantiate(sparks);
                sparksInstance.transform.SetPosition(positionSparks[i].position);
            }
        }
    }
}
