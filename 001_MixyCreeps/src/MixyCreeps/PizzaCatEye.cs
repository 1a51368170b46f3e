/*
 * Eases the eye each frame toward a point on a circle of radius radiusMovement that faces the
 * current touch. When no touch is tracked, it drifts back toward the local origin.
 */
using UnityEngine;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class PizzaCatEye : CreatureMovement
    {
        private TouchTracking touchTracking;

        [SerializeField]
        private float radiusMovement = 2.0f;
        [SerializeField]
        private float speedMovement = 8.0f;

        //--------------------------------------------------------------------------------------------------------------
        private void Awake()
        {
            touchTracking = GetComponent<TouchTracking>();
        }

        //--------------------------------------------------------------------------------------------------------------
        void Update()
        {
            // This stays at the origin when there is no touch, which pulls the eye back to centre.
            Vector3 posLocal = Vector3.zero;

            float angle = 0.0f;
            if (touchTracking.currentTouch != null)
            {
                Vector2 worldPos = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);
                worldPos = transform.parent.InverseTransformPoint(worldPos);
                Vector2 dif = worldPos - (Vector2)transform.localPosition;

                angle = MathExtension.Angle(dif, false);
                // Cos and Sin take the angle as radians, so the target always lies exactly
                // radiusMovement from the local origin.
                posLocal = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radiusMovement;
            }

            posLocal.z = transform.localPosition.z;
            // The t value is deltaTime times speedMovement. At 60 fps with the default speed of 8
            // it is about 0.13, so each frame closes 13% of the gap. Lerp clamps t, so a long
            // frame snaps straight to the target.
            Vector3 lerp = Vector3.Lerp(transform.localPosition, posLocal, Time.deltaTime * speedMovement);
            // Only x is clamped, to 0..radiusMovement, so the eye never moves to negative local x.
            transform.localPosition = new Vector3(Mathf.Clamp(lerp.x, 0.0f, radiusMovement), lerp.y, lerp.z);
        }
    }
}
