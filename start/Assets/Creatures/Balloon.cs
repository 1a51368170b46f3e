/*
 * The Balloon's controller prefab: a balloon the finger steers (BalloonMovement). While a finger
 * is down away from the balloon, impulses pull it toward the finger; with the finger on it, it
 * drifts ahead at the creature's speed. Each touch throws sparks from the head and plays its
 * sound. The head hangs under the balloon and the body from the head on target joints, and the
 * strings stretch between them (BallonHeadString); head and body are out of the camera's edges'
 * reach. A balloon is weak: any solid contact pops it and ends the run (WeakCreatureCollisionPolicy).
 */
using System.Linq;
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Balloon()
        {
            GameObject root = Root<WeakCreatureCollisionPolicy>("Balloon");
            Rigidbody2D rb = Body("Balloon", root.transform, 0, 24, gravityScale: 0, drag: 3);
            rb.Shape<BoxCollider2D>().size = new Vector2(3, 4);
            GameObject balloon = rb.gameObject;
            // Where the head hangs under the balloon; the body hangs from the head by its top.
            GameObject target = Part("Target", balloon.transform, 0, -4.5f);

            GameObject head = Body("Head", root.transform, 0, 19.5f, gravityScale: 0).gameObject;
            GameObject body = Body("Body", root.transform, 0, 17.3f, gravityScale: 0).gameObject;
            foreach (GameObject part in new[] { head, body })
                part.transform.Shape<BoxCollider2D>(layer: "ignore-camera").size = new Vector2(2, 2);
            Transform[] Pivots(GameObject part, float dy) => new[] { -0.5f, 0.5f }
                .Select(x => Build.Obj("StringPivot", part.transform, x, dy).transform).ToArray();
            Transform[] heads = Pivots(head, 1);
            root.Add<BallonHeadString>()
                .Set("bodyPivots", Pivots(body, 1))
                .Set("headPivots", heads)
                .Set("crossPivots", Pivots(balloon, -2));

            GameObject control = Build.Obj("Control", root.transform);
            control.Add<TouchTracking>();
            var movement = control.Add<BalloonMovement>()
                .Set("targetToFollow", balloon.transform)
                .Set("force", 1f)
                .Set("headTargetJoint", Hang(head, 0, 19.5f))
                .Set("targetJoint", Hang(body, 2.2f, 19.5f))
                .Set("target", target.transform)
                .Set("targetBody", rb)
                .Set("sparks", Build.Effect("Sparks", null, 0.5f))
                .Set("positionSparks", heads);
            return Controller(movement);
        }

        /// <summary>A target joint holding the part's point `top` above its centre at height y.</summary>
        static TargetJoint2D Hang(GameObject part, float top, float y)
        {
            TargetJoint2D joint = part.Add<TargetJoint2D>();
            joint.anchor = new Vector2(0, top);
            joint.target = new Vector2(0, y);
            return joint;
        }
    }
}
