// Stand-ins for UnityEngine.Renderer, SpriteRenderer and MeshRenderer: state only, nothing is
// drawn. A renderer's bounds are its sprite's box (none for a mesh) in world space, and its
// material is its own copy of the shared material, made on first access as the engine does.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        /// <summary>shared is this renderer's own copy, made by the material getter.</summary>
        [NonSerialized] bool ownsMaterial;

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; ownsMaterial = false; }
        }

        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    shared = shared != null ? new Material(shared) : new Material(Shader.Find("Standard"));
                    ownsMaterial = true;
                }
                return shared;
            }
        }

        /// <summary>The world box around the local (flat) box, turned and scaled by the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
                for (int i = 0; i < 4; i++)
                {
                    Vector3 p = transform.TransformPoint(new Vector3(i % 2 == 0 ? local.min.x : local.max.x, i < 2 ? local.min.y : local.max.y));
                    xMin = Mathf.Min(xMin, p.x);
                    yMin = Mathf.Min(yMin, p.y);
                    xMax = Mathf.Max(xMax, p.x);
                    yMax = Mathf.Max(yMax, p.y);
                }
                return new Bounds(new Vector3((xMin + xMax) * 0.5f, (yMin + yMax) * 0.5f, transform.position.z), new Vector3(xMax - xMin, yMax - yMin));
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
