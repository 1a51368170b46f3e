/*
 * The Wooden Statue's controller prefab: a statue that stands where it falls and teleports
 * (WoodenStatueMovement): while a finger is down, a projection of its size follows the finger,
 * with valid or invalid particles as the spot is free or not (ground, hazards, outside the play
 * area); lifting the finger over a free spot shrinks it, moves it there and grows it back. The
 * projection is tagged Ignore: it only looks, on the ignore-camera layer.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController WoodenStatue()
        {
            Vector2 size = new Vector2(3, 5);
            Rigidbody2D statue = Mover<WoodenStatueCollisionPolicy, TouchTracking>("WoodenStatue", size.y / 2, size.x, size.y, 1);

            GameObject projection = Build.Obj("Projection", statue.transform.parent, 0, size.y / 2);
            projection.tag = Tag.IGNORE;
            projection.transform.Shape<BoxCollider2D>(true, "ignore-camera").size = size;

            var movement = statue.gameObject.Add<WoodenStatueMovement>()
                .Set("targetToFollow", statue.transform)
                .Set("rigidBody2d", statue)
                .Set("checkProjection", projection.transform)
                .Set("invalidProjectionPrefab", Sparkles("InvalidProjection", size))
                .Set("validProjectionPrefab", Sparkles("ValidProjection", size));
            return Controller(movement);
        }

        /// <summary>Looping particles the size of the statue, kept apart from its tree (a prefab of its own).</summary>
        static ParticleSystem Sparkles(string name, Vector2 size)
        {
            GameObject go = Build.Obj(name);
            go.transform.localScale = new Vector3(size.x, size.y, 1);
            ParticleSystem particles = go.Add<ParticleSystem>();
            ParticleSystem.MainModule main = particles.main;
            main.loop = true;
            return particles;
        }
    }
}
