/*
 * The Astronaut's controller prefab: a weightless spacewalker going ahead at the creature's speed
 * whom the device's tilt pushes up or down (AstronautMovement reads Input.acceleration; the
 * start's `tilt X Y Z` command sets it).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Astronaut()
        {
            GameObject root = Root<CreatureCollisionPolicy>("Astronaut");
            Rigidbody2D body = Body("Body", root.transform, 0, Global.CeilY / 2, gravityScale: 0);
            body.Shape<BoxCollider2D>().size = new Vector2(2, 3);
            var movement = body.gameObject.Add<AstronautMovement>()
                .Set("targetToFollow", body.transform)
                .Set("gravityForce", 20f)
                .Set("maxSpeed", 15f);
            return Controller(movement);
        }
    }
}
