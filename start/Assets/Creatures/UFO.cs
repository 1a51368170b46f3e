/*
 * The UFO's controller prefab: a saucer that sinks slowly through the air (low gravity, drag)
 * and, while a finger is down, is pulled toward the finger with its flight sound on
 * (UFOMovement).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController UFO()
        {
            GameObject root = Root<CreatureCollisionPolicy>("UFO");
            Rigidbody2D saucer = Body("Saucer", root.transform, 0, Global.CeilY / 2, mass: 4, gravityScale: 0.3f, drag: 1);
            saucer.Shape<BoxCollider2D>().size = new Vector2(4, 1.5f);
            saucer.gameObject.Add<TouchTracking>();
            var movement = saucer.gameObject.Add<UFOMovement>()
                .Set("targetToFollow", saucer.transform)
                .Set("rigidBody2d", saucer);
            return Controller(root, movement);
        }
    }
}
