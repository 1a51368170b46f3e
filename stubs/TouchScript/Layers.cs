// Stand-ins for TouchScript's TouchLayer (a component that tells what a screen position hits) and
// TouchHit (what it hit), as the vendored TouchUtils use them. The stand-in scene has no layers: a
// layer is only the base a hit test would be written on.
using UnityEngine;
using TouchScript.Hit;

namespace TouchScript.Layers
{
    public abstract class TouchLayer : MonoBehaviour
    {
        public enum LayerHitResult { Error, Hit, Miss }

        /// <summary>Hit test at a screen position (pixels, origin bottom left).</summary>
        public abstract LayerHitResult Hit(Vector2 position, out TouchHit hit);
    }
}

namespace TouchScript.Hit
{
    public struct TouchHit
    {
        public TouchHit(Transform transform) { Transform = transform; }

        /// <summary>The object hit.</summary>
        public Transform Transform { get; }
    }
}
