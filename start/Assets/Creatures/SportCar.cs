/*
 * The Sport Car's controller prefab: a car body on two wheels, their wheel joints on the body
 * (SportCarMovement). Holding on the right half of the screen speeds both motors up, holding on
 * the left half brakes to a stop, and letting go slows them down. Joints do not turn wheels here,
 * so the car stays on the floor: the camera's left edge pushes it ahead until a wall squeezes it
 * or a hazard ends its run (the base policy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController SportCar()
        {
            // One box for the body and wheels: the wheels ride on it, as joints do not hold them here.
            GameObject car = Mover<CreatureCollisionPolicy, TouchTracking>("SportCar", 1.5f, 6, 3, 1).gameObject;
            foreach (float x in new[] { -2.2f, 2.2f })
                Body(x < 0 ? "RearWheel" : "FrontWheel", car.transform, x, -0.5f, gravityScale: 0, turns: true);

            var movement = car.Add<SportCarMovement>()
                .Set("targetToFollow", car.transform)
                .Set("rearWheel", car.Add<WheelJoint2D>())
                .Set("frontWheel", car.Add<WheelJoint2D>());
            return Controller(movement);
        }
    }
}
