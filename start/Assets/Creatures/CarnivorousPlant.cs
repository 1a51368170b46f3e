/*
 * The carnivorous plant: a finger down throws its tentacle up and ahead, at a fixed angle, to the
 * first ground or ceiling it meets, and while held the stem is pulled toward that hook; lifting
 * the finger lets go. The head follows the stem and snaps its jaw.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController CarnivorousPlant()
        {
            GameObject root = Root<CreatureCollisionPolicy>("CarnivorousPlant");
            Rigidbody2D stem = Body("Stem", root.transform, 0, 1.5f, mass: 4, turns: true);
            CircleCollider2D pot = stem.Shape<CircleCollider2D>();
            pot.radius = 1.5f;
            BoxCollider2D leaf = Part("Leaf", stem.transform, -1, 0).Add<BoxCollider2D>();
            leaf.size = new Vector2(2, 1);
            // The head is moved by the movement, not by physics: it is not under the stem.
            GameObject head = Part("Head", root.transform, 0, 1.5f);
            head.Add<TouchTracking>();
            GameObject pivot = Build.Obj("TentaclePivot", root.transform);
            return Controller(head.Add<CarnivorousPlantMovement>()
                .Set("targetToFollow", stem.transform)
                .Set("stemRb2D", stem)
                .Set("jaw", Part("Jaw", head.transform, 1, -0.5f).transform)
                .Set("tentaclePivot", pivot.transform)
                .Set("tentacle", Part("Tentacle", pivot.transform, 1, 0).transform)
                .Set("ignoresColiders", new Collider2D[] { pot, leaf }));
        }
    }
}
