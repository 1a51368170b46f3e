/*
 * The Flappy Horn's controller prefab: a body under gravity that keeps the creature's speed
 * (FlappyHornMovement); each tap sets it rising (jumpLongSpeed) and flaps the wing, a release
 * cuts the rise short (jumpShortSpeed), and it leans toward where it goes. Now and then a tap
 * drops a feather. Hitting a wall ends its run (FlappyHornCollisionPolicy), as hazards and
 * squeezes do.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController FlappyHorn()
        {
            Rigidbody2D rb = Mover<FlappyHornCollisionPolicy, TouchTapping>("FlappyHorn", Global.CeilY / 2, 3, 2.5f, 3);
            GameObject body = rb.gameObject;
            Part("Horn", body.transform, 1.5f, 1);

            var movement = body.Add<FlappyHornMovement>()
                .Set("targetToFollow", body.transform)
                .Set("rigidBody2d", rb)
                .Set("wing", Part("Wing", body.transform, -0.3f, 0.6f).Add<FlappyHornWing>())
                .Set("feather", Build.Effect("Feather", null, 1))
                .Set("jumpLongSpeed", 18f)
                .Set("jumpShortSpeed", 8f);
            return Controller(movement);
        }
    }
}
