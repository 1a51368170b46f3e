/*
 * Moves an eye around a small circle about its local origin, easing toward a point that turns at
 * speedMovement radians per second. targetAngleMod gives each eye its own starting phase; it is
 * drawn as a whole number and used as radians.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class ChickMinionEye : MonoBehaviour
    {
        [SerializeField]
        float radiusMovement = 0.1f;
        [SerializeField]
        float speedMovement = 4.0f;

        float targetAngle;
        float targetAngleMod;

        void Awake ()
        {
            targetAngleMod = Random.Range(0, 360);
        }

        void Update ()
        {
            targetAngle = (targetAngle + speedMovement * Time.deltaTime) % (2 * Mathf.PI);
            // The radius follows the eye's own x scale, so 0.1 at a scale of 2 gives a circle of
            // radius 0.2.
            float rad = radiusMovement * transform.localScale.x;
            Vector3 target = new Vector2(Mathf.Cos(targetAngle + targetAngleMod), Mathf.Sin(targetAngle + targetAngleMod)) * rad;
            target.z = transform.localPosition.z;
            // Lerp lets the eye trail the moving point instead of snapping onto it.
            transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * speedMovement); 
        }
    }
}
