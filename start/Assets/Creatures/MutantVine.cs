/*
 * The Mutant Vine's controller prefab: a plant on the floor that moves by vine whips
 * (AlienVineMovement). A tap casts from the flower toward the finger: where the cast meets a wall,
 * the floor or the ceiling far enough away and on screen, the flower shoots there (the stretched
 * tentacle behind it), then the body follows and turns to stand on that surface, and the flower
 * grows back over the head; otherwise the flower comes back. The flower's Animator takes
 * "isTransporting"; leaves fly while it travels. Its run ends when the body leaves the screen or
 * touches the camera's left edge, or on a hazard or a door (MutantVineCollisionPoicy). The body
 * is carried by tweens: a kinematic body whose trigger meets the items.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController MutantVine()
        {
            GameObject root = Root<MutantVineCollisionPoicy>("MutantVine");
            GameObject vine = Build.Obj("Vine", root.transform);
            vine.Add<TouchTapping>();

            Rigidbody2D rb = Body("Body", vine.transform, 0, 1.5f);
            rb.isKinematic = true;
            rb.Shape<BoxCollider2D>(trigger: true).size = new Vector2(2, 3);
            GameObject body = rb.gameObject;
            GameObject head = Part("Head", body.transform, 0, 2);
            GameObject pivot = Build.Obj("TentaclePivot", head.transform, 0, 0.5f);
            Part("Tentacle", pivot.transform, 0, 0.5f).GetComponent<SpriteRenderer>().enabled = false;

            GameObject flower = Part("Flower", vine.transform, 0, 6, listed: true);
            Build.Obj("Leaves", flower.transform).Add<ParticleSystem>();

            var movement = vine.Add<AlienVineMovement>()
                .Set("targetToFollow", body.transform)
                .Set("tentaclePivot", pivot.transform)
                .Set("flower", flower.transform)
                .Set("head", head.transform)
                .Set("body", body.transform)
                .Set("spriteStem", Part("Stem", body.transform, 0, 3).GetComponent<SpriteRenderer>())
                .Set("flowerAnimator", flower.Add<Animator>());
            return Controller(movement);
        }
    }
}
