/*
 * The Sport Car's controller prefab: a car body on two wheels, their wheel joints on the body
 * (SportCarMovement). Holding on the right half of the screen speeds both motors up, holding on
 * the left half brakes to a stop, and letting go slows them down. Joints do not turn wheels here,
 * so the motors' speed shows nowhere and the car stays on the floor: the camera's left edge
 * pushes it ahead until a wall squeezes it or a hazard ends its run (the base policy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController SportCar()
        {
            // One box for the body and wheels: the wheels are its art, as joints do not hold wheels here.
            GameObject car = Mover<CreatureCollisionPolicy, TouchTracking>("SportCar", 1.5f, 6, 3, 1).gameObject;
            Part("RearWheel", car.transform, -2.2f, -0.5f);
            Part("FrontWheel", car.transform, 2.2f, -0.5f);

            var movement = car.Add<SportCarMovement>()
                .Set("targetToFollow", car.transform)
                .Set("rearWheel", car.Add<WheelJoint2D>())
                .Set("frontWheel", car.Add<WheelJoint2D>());
            return Controller(movement);
        }
    }
}
