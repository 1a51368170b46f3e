/*
 * Creature parts that are not bodies: the movement's own child with the touch input it reads, a
 * piece with placeholder art, and a polygon the size of a box.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        /// <summary>The child that holds the movement (the root's children hide when it ends), with its input.</summary>
        static GameObject MovementChild<TInput>(GameObject root) where TInput : TouchTracking
        {
            GameObject movement = Build.Obj("Movement", root.transform);
            movement.Add<TInput>();
            return movement;
        }

        /// <summary>A piece with its sprite; a listed one shows in the screen command, with where it is.</summary>
        static GameObject Part(string name, Transform parent, float x = 0, float y = 0, bool listed = false)
        {
            GameObject go = Build.Obj(name, parent, x, y);
            go.Add<SpriteRenderer>().sprite = listed ? Build.ArtSprite(name) : Build.Blank(name);
            return go;
        }

        static PolygonCollider2D Polygon(Component part, float width, float height)
        {
            PolygonCollider2D polygon = part.Shape<PolygonCollider2D>();
            polygon.points = new[] { new Vector2(-width / 2, -height / 2), new Vector2(width / 2, -height / 2), new Vector2(width / 2, height / 2), new Vector2(-width / 2, height / 2) };
            return polygon;
        }
    }
}
