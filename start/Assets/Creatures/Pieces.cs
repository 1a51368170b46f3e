/*
 * Creature parts that are not bodies: the movement's own child with the touch input it reads, a
 * piece with placeholder art, a polygon the size of a box, and particle systems that end (a
 * one-shot effect) or wait for Emit.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        /// <summary>The child that holds the movement (the root's children hide when it ends), with its input.</summary>
        static GameObject Mover<TInput>(GameObject root) where TInput : TouchTracking
        {
            GameObject movement = Build.Obj("Movement", root.transform);
            movement.Add<TInput>();
            return movement;
        }

        static GameObject Part(string name, Transform parent, float x = 0, float y = 0)
        {
            GameObject go = Build.Obj(name, parent, x, y);
            go.Add<SpriteRenderer>().sprite = Build.Blank(name);
            return go;
        }

        static PolygonCollider2D Polygon(Component part, float width, float height)
        {
            PolygonCollider2D polygon = part.Shape<PolygonCollider2D>();
            polygon.points = new[] { new Vector2(-width / 2, -height / 2), new Vector2(width / 2, -height / 2), new Vector2(width / 2, height / 2), new Vector2(-width / 2, height / 2) };
            return polygon;
        }

        /// <summary>A system that plays `duration` seconds once when enabled (0: only what Emit gives).</summary>
        static ParticleSystem Effect(string name, Transform parent, float duration)
        {
            ParticleSystem particles = Build.Obj(name, parent).Add<ParticleSystem>();
            ParticleSystem.MainModule main = particles.main;
            main.duration = duration;
            main.playOnAwake = duration > 0;
            return particles;
        }
    }
}
