/*
 * The Ancient God's controller prefab: a giant that drifts ahead at the creature's speed
 * (AncientGodMovement moves its transform) with four tentacles hanging below, each turned by
 * torques that follow the finger (AncientGodTentacle: up, down, still, or waving with no finger).
 * It breaks what can break and takes everything else (GodCollisionPolicy): nothing ends its run
 * but the win. Moved by its transform, it is kinematic with trigger colliders that pass through
 * walls and doors, on the ignore-camera layer so the camera's edges do not hold it.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController AncientGod()
        {
            GameObject root = Root<GodCollisionPolicy>("AncientGod");
            Rigidbody2D body = Body("Body", root.transform, 0, 24);
            body.isKinematic = true;
            body.Shape<BoxCollider2D>(true, "ignore-camera").size = new Vector2(10, 24);
            body.gameObject.Add<TouchTracking>();

            for (int i = 0; i < 4; i++)
            {
                // Hanging from the body's bottom edge, 12 units long.
                Rigidbody2D tentacle = Body("Tentacle" + (i + 1), body.transform, -3.75f + 2.5f * i, -12, gravityScale: 0, turns: true);
                var arm = tentacle.Shape<BoxCollider2D>(true, "ignore-camera");
                arm.size = new Vector2(1.5f, 12);
                arm.offset = new Vector2(0, -6);
                tentacle.gameObject.Add<AncientGodTentacle>();
            }
            return Controller(body.gameObject.Add<AncientGodMovement>().Set("targetToFollow", body.transform));
        }
    }
}
