/*
 * Pieces the creature prefabs are made of: the root stored inactive with its collision policy, a
 * part with blank art, a body (rigidbody and box collider) and the creature's main body with its
 * input, the controller that names the movement, and the one-shot effects (feathers, sparks) a
 * creature spawns.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        /// <summary>
        /// A creature's root with the policy its hit boxes use, stored inactive: GameManager sets its
        /// data and position, then wakes it.
        /// </summary>
        static GameObject Root<TPolicy>(string id) where TPolicy : CreatureCollisionPolicy
        {
            GameObject root = Build.Obj(id);
            root.SetActive(false);
            root.Add<TPolicy>();
            return root;
        }

        /// <summary>A part with blank art of its name.</summary>
        static GameObject Piece(string name, Transform parent, float x, float y)
        {
            GameObject go = Build.Obj(name, parent, x, y);
            go.Add<SpriteRenderer>().sprite = Build.Blank(name);
            return go;
        }

        /// <summary>A part's Rigidbody2D and a box collider of the given size.</summary>
        static Rigidbody2D Body(GameObject go, float width, float height, float gravityScale = 1)
        {
            Rigidbody2D rb = go.Add<Rigidbody2D>();
            rb.gravityScale = gravityScale;
            go.Add<BoxCollider2D>().size = new Vector2(width, height);
            return rb;
        }

        /// <summary>
        /// The root and the creature's body under it: a part with a rigidbody that does not turn, a box
        /// collider, and the input component the movement reads.
        /// </summary>
        static Rigidbody2D MainBody<TPolicy, TInput>(string id, float y, float width, float height, float gravityScale)
            where TPolicy : CreatureCollisionPolicy where TInput : TouchTracking
        {
            GameObject body = Piece("Body", Root<TPolicy>(id).transform, 0, y);
            Rigidbody2D rb = Body(body, width, height, gravityScale);
            rb.freezeRotation = true;
            body.Add<TInput>();
            return rb;
        }

        /// <summary>The controller on the prefab's root, naming the movement.</summary>
        static CreatureController Controller(CreatureMovement movement)
        {
            return movement.transform.root.gameObject.Add<CreatureController>().Set("movement", movement);
        }

        /// <summary>An effect prefab that plays once, for the given seconds, where it is spawned.</summary>
        static ParticleSystem Burst(string name, float seconds)
        {
            return Engine.BuildPrefab(() =>
            {
                ParticleSystem burst = Build.Obj(name).Add<ParticleSystem>();
                ParticleSystem.MainModule main = burst.main;
                main.duration = seconds;
                return burst;
            });
        }
    }
}
