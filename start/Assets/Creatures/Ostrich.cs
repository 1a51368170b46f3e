/*
 * The Ostrich's controller prefab: a runner on the floor that keeps the creature's speed
 * (OstrichMovement); a touch on the ground jumps, a touch while falling glides level for a
 * while, and letting go while rising cuts the jump short. Its Animator takes "onground" and
 * "gliding". Hazards and squeezes end its run (the base policy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Ostrich()
        {
            // Standing on the floor: the ground ray (its height plus 0.1, taken in Awake) reaches y 0.
            Rigidbody2D rb = Mover<CreatureCollisionPolicy, TouchTracking>("Ostrich", 2, 3, 4, 3);
            rb.mass = 2;
            GameObject body = rb.gameObject;
            body.Add<Animator>();
            Part("Neck", body.transform, 1, 2.5f);
            return Controller(body.Add<OstrichMovement>().Set("targetToFollow", body.transform));
        }
    }
}
