/*
 * The Puppet's controller prefab: a marionette whose target joint the finger moves while it is
 * down (PuppetMovement), its eye looking toward the finger (CircleMovement): the joint pulls the
 * puppet after its target. Hazards and squeezes end its run (the base policy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Puppet()
        {
            GameObject body = Mover<CreatureCollisionPolicy, TouchTracking>("Puppet", 12, 3, 5, 1).gameObject;
            // Held where it hangs until the finger moves the strings.
            body.Add<TargetJoint2D>().target = new Vector2(0, 12);
            GameObject socket = Build.Obj("EyeSocket", body.transform, 0.6f, 1.5f);
            // Listed on screen: where it looks shows the finger that moves the joint's target.
            GameObject eye = Part("Eye", socket.transform, 0, 0, listed: true);
            eye.Add<TouchTracking>();
            eye.Add<CircleMovement>().Set("radiusMovement", 0.3f);

            return Controller(body.Add<PuppetMovement>().Set("targetToFollow", body.transform));
        }
    }
}
