/*
 * The glass donut: a ring that rolls at the creature's speed, kept to its place on the scrolling
 * screen, and jumps on a tap (lower when the finger lifts early; a tap just before landing jumps
 * again as it lands). A hard landing punches its shape and throws confetti.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController GlassDonut()
        {
            GameObject root = Root<CreatureCollisionPolicy>("GlassDonut");
            GameObject movement = MovementChild<TouchTapping>(root);
            Rigidbody2D body = Body("Donut", root.transform, 0, 2);
            body.Shape<CircleCollider2D>().radius = 2;
            Transform container = Build.Obj("Container", body.transform).transform;
            Transform deformer = Build.Obj("Deformer", container).transform;
            return Controller(movement.Add<GlassDonutMovement>()
                .Set("targetToFollow", body.transform)
                .Set("body", body.gameObject)
                .Set("bodyContainer", container)
                .Set("bodyDeformer", deformer)
                .Set("bodyElements", new[] { Part("Glass", deformer).transform, Part("Icing", deformer).transform })
                .Set("confetti", Build.Effect("Confetti", null, 1))
                .Set("jumpLongSpeed", 16f)
                .Set("jumpShortSpeed", 8f));
        }
    }
}
