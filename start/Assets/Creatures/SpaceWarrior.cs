/*
 * The space warrior: runs at the creature's speed; each tap turns gravity upside down (and the
 * warrior with it), so it runs on the floor or on the ceiling.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController SpaceWarrior()
        {
            Rigidbody2D warrior = Mover<CreatureCollisionPolicy, TouchTapping>("SpaceWarrior", 2, 2, 4, 1);
            warrior.gameObject.Add<Animator>();
            return Controller(warrior.gameObject.Add<SpaceWarriorMovement>().Set("targetToFollow", warrior.transform));
        }
    }
}
