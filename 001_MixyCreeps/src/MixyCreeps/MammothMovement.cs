/*
 * Makes a mammoth creature hop on a fixed timer. Each physics step counts jumpCountDown down, and
 * when it runs out, SmallJump pushes the body up and to the right, spins it and swings the legs.
 * The timer then resets to timeBetweenJumps.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class MammothMovement : CreatureMovement
    {
        [Header("GameDesign")]
        [SerializeField] public float timeBetweenJumps;
        [SerializeField] float angularPower = 100;
        [SerializeField] float smallJumpPower = 1000;
        [SerializeField] float forarmTorque = 1000;
        [SerializeField] float thingTorque = 100;

        [SerializeField] Rigidbody2D rb2dForarm=default, rb2dForarmBack = default, rb2Thing = default, rb2dThingBack = default;

        bool torqueDir;
        /// <summary>
        /// Starts at 0, so the first jump happens on the first physics step.
        /// </summary>
        float jumpCountDown;

        #region Unity Events

        void Awake()
        {
            mainRb2d = GetComponent<Rigidbody2D>();
        }

        void FixedUpdate()
        {
            HoldMove(Vector2.right);
        }

        void HoldMove(Vector2 dir)
        {
            // Uses fixedDeltaTime because it runs from FixedUpdate; the dir argument does not
            // affect the result.
            jumpCountDown -= Time.fixedDeltaTime;
            if (jumpCountDown <= 0)
            {
                SmallJump();
                jumpCountDown = timeBetweenJumps;
            }
        }

        void SmallJump()
        {
            // Vector2.one gives equal x and y components, a push at 45°.
            mainRb2d.AddForce(Vector2.one * smallJumpPower);
            mainRb2d.AddTorque(angularPower);
            TorqueLegs();
        }

        void TorqueLegs()
        {
            rb2dForarm.gravityScale = 1;
            rb2dForarmBack.gravityScale = 1;
            rb2Thing.gravityScale = 1;
            rb2dThingBack.gravityScale = 1;
            // torqueDir flips after every jump, so each leg swings the opposite way from its
            // partner and reverses on the next hop.
            rb2dForarm.AddTorque(torqueDir ? -forarmTorque : forarmTorque);
            rb2dForarmBack.AddTorque(!torqueDir ? -forarmTorque : forarmTorque);
            rb2Thing.AddTorque(torqueDir ? thingTorque : -thingTorque);
            rb2dThingBack.AddTorque(!torqueDir ? thingTorque : -thingTorque);
            torqueDir = !torqueDir;
        }

        #endregion Unity Events
    }
}
