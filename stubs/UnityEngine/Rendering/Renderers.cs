// Stand-ins for UnityEngine.Renderer, SpriteRenderer and MeshRenderer: state only, nothing is
// drawn. A renderer's bounds are its sprite's box (none for a mesh) in world space, and its
// material is its own, made on first access.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] Material own;

        public Material material
        {
            get
            {
                if (own == null) own = new Material(Shader.Find("Standard"));
                return own;
            }
        }

        /// <summary>The world box around the local (flat) box, turned and scaled by the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Box box = Box.Empty;
                for (int i = 0; i < 4; i++)
                    box.Add(transform.TransformPoint(new Vector3(i % 2 == 0 ? local.min.x : local.max.x, i < 2 ? local.min.y : local.max.y)));
                Vector2 c = box.Center;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(box.xMax - box.xMin, box.yMax - box.yMin));
            }
        }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : base.LocalBounds(); }
    }

    public class MeshRenderer : Renderer { }
}
