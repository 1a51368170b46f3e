/*
 * The Sport Car's controller prefab: a car body on two wheels, each held to the body by its wheel
 * joint (SportCarMovement). Holding on the right half of the screen speeds both motors up, holding
 * on the left half brakes to a stop, and letting go slows them down; the wheels grip the ground
 * and roll the car along. Hazards and squeezes end its run (the base policy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController SportCar()
        {
            // The body rides on the wheels, clear of the ground.
            Rigidbody2D car = Mover<CreatureCollisionPolicy, TouchTracking>("SportCar", 2, 6, 2, 1);
            WheelJoint2D Wheel(string name, float x)
            {
                Rigidbody2D wheel = Body(name, car.transform.parent, x, 0.8f, mass: 0.5f, turns: true);
                wheel.Shape<CircleCollider2D>().radius = 0.8f;
                WheelJoint2D axle = wheel.gameObject.Add<WheelJoint2D>();
                axle.connectedBody = car;
                axle.connectedAnchor = new Vector2(x, -1.2f);
                return axle;
            }

            var movement = car.gameObject.Add<SportCarMovement>()
                .Set("targetToFollow", car.transform)
                .Set("rearWheel", Wheel("RearWheel", -2.2f))
                .Set("frontWheel", Wheel("FrontWheel", 2.2f));
            return Controller(movement);
        }
    }
}
