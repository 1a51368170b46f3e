/*
 * Transform helpers: move in x and y keeping z, destroy every child, visit a hierarchy, and the
 * world-space rectangle of a RectTransform (from its world corners, so Rect.Overlaps can compare
 * UI elements under different parents).
 */
using System;
using UnityEngine;

namespace MixyCreeps
{
    public static class TransformExtension
    {
        public static void SetPosition(this Transform transform, Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        public static void SetX(this Transform transform, float x)
        {
            Vector3 position = transform.position;
            position.x = x;
            transform.position = position;
        }

        public static void SetY(this Transform transform, float y)
        {
            Vector3 position = transform.position;
            position.y = y;
            transform.position = position;
        }

        public static void SetXY(this Transform transform, float x, float y)
        {
            transform.SetPosition(new Vector2(x, y));
        }

        /// <summary>
        /// The children go at the end of the frame, as Destroy does.
        /// </summary>
        public static void DestroyAllChildren(this Transform transform)
        {
            foreach (Transform child in transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Visits the transform, then its children depth first, in sibling order. A transform the
        /// filter refuses is skipped with everything under it.
        /// </summary>
        public static void Traverse(this Transform transform, Action<Transform> visit, Func<Transform, bool> filter)
        {
            if (!filter(transform))
                return;

            visit(transform);
            foreach (Transform child in transform)
            {
                child.Traverse(visit, filter);
            }
        }

        public static Rect GetWorldSpaceRect(this RectTransform transform)
        {
            Vector3[] corners = new Vector3[4];
            transform.GetWorldCorners(corners);

            return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
        }
    }
}
