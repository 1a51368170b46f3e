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
            Rigidbody2D saucer = Mover<CreatureCollisionPolicy, TouchTracking>("UFO", Global.CeilY / 2, 4, 1.5f, 0.3f);
            saucer.mass = 4;
            saucer.drag = 1;
            var movement = saucer.gameObject.Add<UFOMovement>()
                .Set("targetToFollow", saucer.transform)
                .Set("rigidBody2d", saucer);
            return Controller(movement);
        }
    }
}
