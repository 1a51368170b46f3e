/*
 * Angle helpers: the signed angle of a vector from the x axis (atan2, -180..180 degrees or
 * -pi..pi radians) and the unit vector pointing at an angle. Called as extensions and statically.
 */
using UnityEngine;

namespace MixyCreeps
{
    public static class MathExtension
    {
        public static float Angle(this Vector2 vector, bool degrees = true)
        {
            float radians = Mathf.Atan2(vector.y, vector.x);
            return degrees ? radians * Mathf.Rad2Deg : radians;
        }

        public static Vector2 Direction(this float angle, bool degrees = true)
        {
            float radians = degrees ? angle * Mathf.Deg2Rad : angle;
            return new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));
        }
    }
}
