/*
 * The Pterodactyl's controller prefab: a glider without gravity that always keeps the creature's
 * speed ahead (PterodactylMovement); holding dips its nose down, letting go lifts it, up to 40
 * degrees either way, and it flies along its nose. Its eye stays level as the head tilts
 * (DontRotate). Hazards and squeezes end its run (the base policy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Pterodactyl()
        {
            GameObject body = Mover<CreatureCollisionPolicy, TouchTracking>("Pterodactyl", Global.CeilY / 2, 4, 2, 0)
                .gameObject;
            Part("Eye", body.transform, 1.2f, 0.4f).Add<DontRotate>();
            return Controller(body.Add<PterodactylMovement>().Set("targetToFollow", body.transform));
        }
    }
}
