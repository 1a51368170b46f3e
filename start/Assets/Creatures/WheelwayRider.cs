/*
 * The Wheelway Rider's controller prefab: a wheel that a finger on the right or left half of the
 * screen turns forward or back, and that an upward swipe makes jump from the ground
 * (WheelwayRiderMovement), with the rider riding it and leaning toward the touched side
 * (WheelwayRiderBody). The rider is kinematic: it takes what it touches but walls stop only the
 * wheel. Both are on the internal-creature-collision layer, so they do not push each other. The
 * wheel grips the ground, so turning it rolls the rider along.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController WheelwayRider()
        {
            GameObject root = Root<CreatureCollisionPolicy>("WheelwayRider");
            // Heavy enough for the ground to hold the turning wheel to a roll, and for a jump as strong.
            Rigidbody2D wheel = Body("Wheel", root.transform, 0, 1.5f, mass: 5, turns: true);
            wheel.Shape<CircleCollider2D>(layer: "internal-creature-collision").radius = 1.5f;
            wheel.gameObject.Add<TouchTracking>();
            var movement = wheel.gameObject.Add<WheelwayRiderMovement>().Set("targetToFollow", wheel.transform).Set("jumpForce", 3000f);

            Rigidbody2D rider = Body("Rider", root.transform, 0, 1.5f, turns: true);
            rider.isKinematic = true;
            var torso = rider.Shape<BoxCollider2D>(layer: "internal-creature-collision");
            torso.size = new Vector2(1.5f, 3.5f);
            torso.offset = new Vector2(0, 3.5f);
            rider.gameObject.Add<WheelwayRiderBody>().Set("wheel", wheel);
            return Controller(movement);
        }
    }
}
