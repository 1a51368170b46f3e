/*
 * Keeps the rex running at a fixed horizontal speed and makes it jump a set delay after each
 * landing. Every physics step overwrites the x velocity with speed, leaving y to gravity and
 * jumps. The jump is started only on the step where ground contact begins.
 */
using UnityEngine;
using WelleVel;
using System.Collections;

namespace MixyCreeps
{
    public class CuteRexMovement : CreatureMovement
    {

        [SerializeField] private float speed = 200f;
        [SerializeField] private float jumpAngle = 80;
        [SerializeField] private float jumpForce = 2000;
        [SerializeField] private float offsetGroundDetection = 11;
        [SerializeField] private float timeFrequencyJump = 1;
        TouchTapping touchTapping;
        bool wasOnGround;

        void Awake()
        {
            touchTapping = GetComponent<TouchTapping>();
            mainRb2d = GetComponent<Rigidbody2D>();
            // Ground probe distance is the collider radius times offsetGroundDetection.
            groundYOffset = GetComponent<CircleCollider2D>().radius * offsetGroundDetection;
        }

        private void FixedUpdate()
        {
            bool onGround = IsOnGround(mainRb2d.transform.position);
            // Only the not-grounded to grounded edge schedules a jump, so standing on the ground
            // does not queue repeated jumps.
            if (onGround && !wasOnGround)
                StartCoroutine(PutJump(timeFrequencyJump));
            wasOnGround = onGround;

            Vector2 velocity = mainRb2d.velocity;
            velocity.x = speed;
            mainRb2d.velocity = velocity;
        }

        IEnumerator PutJump(float lag)
        {
            yield return new WaitForSeconds(lag);
            // Jump force is applied along jumpAngle (80° by default) timeFrequencyJump seconds
            // after landing.
            mainRb2d.AddForce(jumpAngle.Direction() * jumpForce);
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

        }

    }
}
