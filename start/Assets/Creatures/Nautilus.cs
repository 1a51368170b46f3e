/*
 * The Nautilus's controller prefab: a shell floating in the level (no gravity, water drag) that a
 * tap turns toward the finger and sends off with an impulse, and that keeps pushing itself along
 * its heading (NautilusMovement).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Nautilus()
        {
            GameObject root = Root<CreatureCollisionPolicy>("Nautilus");
            Rigidbody2D shell = Body("Shell", root.transform, 0, Global.CeilY / 2, mass: 25, gravityScale: 0, drag: 0.5f);
            shell.Shape<CircleCollider2D>().radius = 2;
            shell.gameObject.Add<TouchTapping>();
            return Controller(shell.gameObject.Add<NautilusMovement>().Set("targetToFollow", shell.transform));
        }
    }
}
