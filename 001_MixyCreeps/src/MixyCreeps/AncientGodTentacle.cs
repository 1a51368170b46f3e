/*
 * Twists one tentacle's Rigidbody2D with torque that depends on the parent AncientGodMovement's
 * State. While waving, LateUpdate flips subState every frame and picks a small random torque whose
 * sign alternates, and FixedUpdate applies it. movDown and movUp apply random torques that lean to
 * one side, and quiet applies none.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class AncientGodTentacle : MonoBehaviour
    {
        private enum SubState
        {
            inc,
            dec
        };

        Rigidbody2D body;
        float forceQuiet;
        SubState subState;

        AncientGodMovement AGControl;

        float force = 120.0f;
        const float DURATION_RAND = 3f;

        void Awake()
        {
            body = GetComponent<Rigidbody2D>();
            subState = SubState.inc;
            AGControl = this.GetComponentInParent<AncientGodMovement>();
        }

        void LateUpdate()
        {
            if (AGControl.State == AncientGodMovement.TentacleState.wave)
            {
                subState = (subState == SubState.inc) ? SubState.dec : SubState.inc;
                // With force 120 the wave torque lies in 0..15 on inc frames and -15..0 on dec
                // frames.
                forceQuiet = (subState == SubState.inc) ? Random.Range(0.0f, force / 8.0f) : Random.Range(-force / 8.0f, 0.0f);
            }
        }

        void FixedUpdate ()
        {
            if (AGControl.State == AncientGodMovement.TentacleState.movDown)
            {
                // With force 120 the range is -240..120, a mean of -60, so moving down mostly
                // twists one way and movUp (-120..240) the other.
                body.AddTorque(Random.Range(-force * 2, force));
            }
            else if (AGControl.State == AncientGodMovement.TentacleState.movUp)
            {
                body.AddTorque(Random.Range(-force, force * 2));
            }
            else if(AGControl.State == AncientGodMovement.TentacleState.wave)
            {
                body.AddTorque(forceQuiet);
            }
        }
    }
}
