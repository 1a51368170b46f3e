/*
 * Props the creature prefabs share besides Parts and Pieces: a one-shot effect prefab (feathers,
 * sparks), the root with the creature's main body and the input its movement reads, and the
 * controller found from the movement.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        /// <summary>An effect prefab that plays once, for the given seconds, where it is spawned.</summary>
        static ParticleSystem OneShot(string name, float seconds)
        {
            return Engine.BuildPrefab(() => Effect(name, null, seconds));
        }

        /// <summary>
        /// The root and the creature's body under it at height y: a part that does not turn, with a
        /// box collider and the input component the movement reads.
        /// </summary>
        static Rigidbody2D Mover<TPolicy, TInput>(string id, float y, float width, float height, float gravityScale)
            where TPolicy : CreatureCollisionPolicy where TInput : TouchTracking
        {
            Rigidbody2D body = Body("Body", Root<TPolicy>(id).transform, 0, y, gravityScale: gravityScale);
            body.Shape<BoxCollider2D>().size = new Vector2(width, height);
            body.gameObject.Add<TInput>();
            return body;
        }

        /// <summary>The controller on the prefab's root, driving the movement.</summary>
        static CreatureController Controller(CreatureMovement movement)
        {
            return Controller(movement.transform.root.gameObject, movement);
        }
    }
}
