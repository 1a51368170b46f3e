/*
 * The wanyudo: a burning wheel with a face that jerks round on its own fire (WanyudoFireMovement;
 * the face stays upright) and is pushed away from the finger while it is down, harder the closer
 * the finger; it is pulled back toward the middle of the screen when it falls behind.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Wanyudo()
        {
            GameObject root = Root<CreatureCollisionPolicy>("Wanyudo");
            GameObject movement = MovementChild<TouchTracking>(root);
            // Heavy: the push is an impulse each physics step.
            Rigidbody2D wheel = Body("Wheel", movement.transform, 0, 2.5f, mass: 80, turns: true);
            wheel.Shape<CircleCollider2D>().radius = 2.5f;
            wheel.gameObject.Add<WanyudoFireMovement>();
            Part("Face", wheel.transform).Add<DontRotate>();
            return Controller(movement.Add<WanyudoMovement>()
                .Set("targetToFollow", wheel.transform)
                .Set("waveParticles", Build.Effect("WaveParticles", movement.transform, 0)));
        }
    }
}
