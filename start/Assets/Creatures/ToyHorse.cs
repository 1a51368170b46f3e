/*
 * The toy horse: each tap pushes it toward the finger, up (unless it is falling fast) and half as
 * much along x; its speed is capped.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController ToyHorse()
        {
            GameObject root = Root<CreatureCollisionPolicy>("ToyHorse");
            GameObject movement = MovementChild<TouchTapping>(root);
            Rigidbody2D body = Body("Horse", root.transform, 0, 2.5f, mass: 0.4f);
            Polygon(body, 5, 5);
            Part("Rocker", body.transform, 0, -2);
            return Controller(movement.Add<ToyHorseMovement>()
                .Set("targetToFollow", body.transform)
                .Set("body", body.gameObject));
        }
    }
}
