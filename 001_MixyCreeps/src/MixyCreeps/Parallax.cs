/*
 * Moves a background layer by a share of the camera's movement since Setup, which must run before
 * UpdatePosition because it caches the transform.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class Parallax : MonoBehaviour
    {
        private Vector2 initialPosition = Vector2.zero;
        private Vector2 cameraInitialPosition = Vector2.zero;
        private Transform cachedTransform = null;

        [SerializeField] private Vector2 parallax = Vector2.one;

        public void Setup(Vector2 position, Vector2 cameraPosition)
        {
            cachedTransform = transform;
            initialPosition = position;
            cameraInitialPosition = cameraPosition;
            transform.SetPosition(position);
        }

        public void UpdatePosition(Vector2 cameraPosition)
        {
            Vector2 cameraPositionDif = cameraPosition - cameraInitialPosition;
            // A parallax of 1 keeps the layer fixed in the world and 0 moves it fully with the
            // camera; with 0.5 and a camera shift of 10, the layer moves 5.
            Vector2 diffToApply = Vector2.one - parallax;
            cachedTransform.SetPosition(initialPosition + Vector2.Scale(cameraPositionDif, diffToApply));
        }
    }
}
