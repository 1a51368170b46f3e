/*
 * The Origami's controller prefab: a paper bird that drifts down slowly (low gravity) after the
 * lift it gets when it wakes. A swipe blows it along the swipe (OrigamiMovement, once per touch),
 * as does a drag held for a second; the wind shows where the finger is. Paper is weak: any solid
 * contact, the floor too, ends its run (WeakCreatureCollisionPolicy). The camera follows it.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Origami()
        {
            Rigidbody2D rb = Mover<WeakCreatureCollisionPolicy, TouchTracking>("Origami", Global.CeilY / 2, 3, 2, 0.5f);
            var movement = rb.gameObject.Add<OrigamiMovement>()
                .Set("targetToFollow", rb.transform)
                .Set("rigidBody2d", rb)
                .Set("windParticles", Build.Effect("Wind", rb.transform.parent, 0))
                .Set("maxStrength", 15f);
            return Controller(movement);
        }
    }
}
