/*
 * The Puppet's controller prefab: a marionette whose target joint the finger moves while it is
 * down (PuppetMovement), its eye looking toward the finger (CircleMovement). Joints do not pull
 * here, so the puppet stays where it fell, on the floor: the camera's left edge pushes it ahead
 * until a wall squeezes it or a hazard ends its run (the base policy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Puppet()
        {
            GameObject body = Mover<CreatureCollisionPolicy, TouchTracking>("Puppet", 12, 3, 5, 1).gameObject;
            body.Add<TargetJoint2D>();
            GameObject socket = Build.Obj("EyeSocket", body.transform, 0.6f, 1.5f);
            // Listed on screen: where it looks shows the finger that moves the joint's target.
            GameObject eye = Part("Eye", socket.transform, 0, 0, listed: true);
            eye.Add<TouchTracking>();
            eye.Add<CircleMovement>().Set("radiusMovement", 0.3f);

            return Controller(body.Add<PuppetMovement>().Set("targetToFollow", body.transform));
        }
    }
}
