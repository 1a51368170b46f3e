/*
 * Moves an object toward a point on a circle around its parent, in the direction of the current
 * touch, and eases it back to the parent's origin when there is no touch. The touch is read each
 * frame from a TouchTracking component on the same object.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CircleMovement : MonoBehaviour
    {
        [SerializeField] private float radiusMovement = 2f;
        [SerializeField] private float speedMovement = 8f;
        

        private TouchTracking touchTracking;

        void Awake()
        {
            touchTracking = GetComponent<TouchTracking>();
        }

        private void Update()
        {
            Vector3 newPosition = Vector3.zero;
            float direction = 0f;
            
            if (touchTracking.currentTouch != null)
            {
                Vector2 clickPosition = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);
                // Converting into the parent's local space lets the point compare directly with
                // localPosition and centres the circle on the parent.
                clickPosition = transform.parent.InverseTransformPoint(clickPosition);
                Vector2 clickDirection = clickPosition - (Vector2)transform.localPosition;

                direction = MathExtension.Angle(clickDirection, false);
                newPosition = new Vector2(Mathf.Cos(direction), Mathf.Sin(direction)) * radiusMovement;
            }
            newPosition.z = transform.localPosition.z;
            // Exponential easing: with speedMovement 8 at 60 fps the object covers about 13% of
            // the remaining distance each frame, and the copied z keeps depth fixed.
            transform.localPosition = Vector3.Lerp(transform.localPosition, newPosition, Time.deltaTime * speedMovement);
        }
    }
}
