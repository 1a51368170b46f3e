/*
 * What the creatures' prefabs are made of, in code: a root with its collision policy, stored
 * inactive (GameManager sets its data and position before it wakes); bodies with their rigidbody
 * and placeholder art (the screen command lists it); the controller that drives the movement.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static GameObject Root<TPolicy>(string id) where TPolicy : CreatureCollisionPolicy
        {
            GameObject root = Build.Obj(id);
            root.SetActive(false);
            root.Add<TPolicy>();
            return root;
        }

        /// <summary>A part at (x, y) with a rigidbody (kept upright unless it turns) and its sprite.</summary>
        static Rigidbody2D Body(string name, Transform parent, float x, float y, float mass = 1, float gravityScale = 1, float drag = 0, bool turns = false)
        {
            GameObject go = Build.Obj(name, parent, x, y);
            go.Add<SpriteRenderer>().sprite = Build.ArtSprite(name);
            Rigidbody2D rb = go.Add<Rigidbody2D>();
            rb.mass = mass;
            rb.gravityScale = gravityScale;
            rb.drag = drag;
            rb.freezeRotation = !turns;
            return rb;
        }

        /// <summary>
        /// The root and the creature's body under it at height y, named after the creature: a part
        /// that does not turn, with a box collider and the input component the movement reads.
        /// </summary>
        static Rigidbody2D Mover<TPolicy, TInput>(string id, float y, float width, float height, float gravityScale)
            where TPolicy : CreatureCollisionPolicy where TInput : TouchTracking
        {
            Rigidbody2D body = Body(id, Root<TPolicy>(id).transform, 0, y, gravityScale: gravityScale);
            body.Shape<BoxCollider2D>().size = new Vector2(width, height);
            body.gameObject.Add<TInput>();
            return body;
        }

        static T Shape<T>(this Component part, bool trigger = false, string layer = null) where T : Collider2D
        {
            if (layer != null) part.gameObject.layer = LayerMask.NameToLayer(layer);
            T shape = part.gameObject.Add<T>();
            shape.isTrigger = trigger;
            return shape;
        }

        /// <summary>The controller on the prefab's root, driving the movement.</summary>
        static CreatureController Controller(CreatureMovement movement)
        {
            return movement.transform.root.gameObject.Add<CreatureController>().Set("movement", movement);
        }
    }
}
