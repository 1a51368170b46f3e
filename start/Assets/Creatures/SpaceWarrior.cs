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
            GameObject root = Root<CreatureCollisionPolicy>("SpaceWarrior");
            Rigidbody2D warrior = Body("Warrior", root.transform, 0, 2);
            warrior.Shape<BoxCollider2D>().size = new Vector2(2, 4);
            warrior.gameObject.Add<TouchTapping>();
            warrior.gameObject.Add<Animator>();
            return Controller(root, warrior.gameObject.Add<SpaceWarriorMovement>().Set("targetToFollow", warrior.transform));
        }
    }
}
