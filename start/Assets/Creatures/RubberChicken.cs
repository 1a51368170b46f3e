/*
 * The Rubber Chicken's controller prefab: a slingshot. While a finger drags, the head stretches
 * away from the body along the drag, up to five units, the neck between them
 * (RubberChickenNeck); letting go throws the body that way with one impulse
 * (RubberChickenMovement), then it falls back under gravity. Hazards and squeezes end its run
 * (the base policy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController RubberChicken()
        {
            Rigidbody2D rb = Mover<CreatureCollisionPolicy, TouchTracking>("RubberChicken", 1.5f, 3, 3, 2);
            GameObject body = rb.gameObject;
            GameObject head = Part("Head", body.transform, 0, 2);
            Part("Neck", body.transform, 0, 0).Add<RubberChickenNeck>()
                .Set("ChickenHead", head.transform)
                .Set("ChickenBody", body.transform);

            var movement = body.Add<RubberChickenMovement>()
                .Set("targetToFollow", body.transform)
                .Set("head", head)
                .Set("rigidBody2d", rb)
                .Set("maxThrowingForce", 30f);
            return Controller(movement);
        }
    }
}
