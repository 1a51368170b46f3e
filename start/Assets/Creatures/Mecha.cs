/*
 * The mecha: a finger down takes the foot nearer to it, drags that foot's joint target after the
 * finger (at most 48 units from the other foot) and, lifted, plants the foot on the nearest ground
 * with a step sound. Its parts are on the ignore-camera layer, so the camera's edge does not push
 * them: a foot left behind the screen's left edge ends the run. The torso stands on the feet, a
 * spring from it to each, so the steps carry it along.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Mecha()
        {
            GameObject root = Root<CreatureCollisionPolicy>("Mecha");
            // Standing on its legs: a spring from the torso to each foot.
            Rigidbody2D body = Body("Torso", root.transform, 0, 8);
            CircleCollider2D torso = body.Shape<CircleCollider2D>(layer: "ignore-camera");
            torso.radius = 3;
            body.gameObject.Add<TouchTracking>();
            Transform[] sparks = { Build.Obj("Sparks1", body.transform, -2, 1).transform, Build.Obj("Sparks2", body.transform, 2, 1).transform };
            return Controller(body.gameObject.Add<MechaMovement>()
                .Set("targetToFollow", body.transform)
                .Set("body", torso)
                .Set("frontFoot", MechaFoot("FrontFoot", body, 6))
                .Set("backFoot", MechaFoot("BackFoot", body, -6))
                .Set("sparks", Build.Effect("Sparks", null, 0.5f))
                .Set("positionSparks", sparks));
        }

        /// <summary>
        /// A MechaMovement.Foot: the foot's body, joint and rotation, and the torso's leg to it. The
        /// foot's children, heel and toe, are the origins of the rays that find the ground to plant
        /// it on (Foot.FindClosestHit).
        /// </summary>
        static object MechaFoot(string name, Rigidbody2D torso, float x)
        {
            Rigidbody2D foot = Body(name, torso.transform.parent, x, 0.5f, mass: 5);
            SpringJoint2D leg = torso.gameObject.Add<SpringJoint2D>();
            leg.connectedBody = foot;
            leg.distance = Vector2.Distance(torso.position, foot.position);
            leg.frequency = 2;
            leg.dampingRatio = 1;
            foot.Shape<BoxCollider2D>(layer: "ignore-camera").size = new Vector2(3, 1);
            foot.gameObject.Add<TargetJoint2D>().target = new Vector2(x, 0.5f);
            Build.Obj("Heel", foot.transform, -1.5f, 0);
            Build.Obj("Toe", foot.transform, 1.5f, 0);
            object data = Activator.CreateInstance(typeof(MechaMovement).GetNestedType("Foot", BindingFlags.NonPublic), true);
            return data.Set("rb2d", foot).Set("footRotation", foot.gameObject.Add<MechaFootRotation>());
        }
    }
}
