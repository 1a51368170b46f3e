/*
 * Swings the object back and forth between −maxAngle and +maxAngle at speedRot degrees per second
 * each frame. It starts at 0 moving toward the negative side.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CuckooClockPendulum : MonoBehaviour
    {
        private float angle;
        private bool incAng;

        [SerializeField] private float maxAngle = 10;
        [SerializeField] private float speedRot = 80;

        void Update()
        {
            if (incAng)
            {
                angle += speedRot * Time.deltaTime;

                if (angle >= maxAngle)
                {
                    angle = maxAngle;
                    incAng = !incAng;
                }
            }
            else
            {
                angle -= speedRot * Time.deltaTime;

                // Clamping at the limit before reversing keeps the swing symmetric; at defaults a
                // full 20° swing takes 0.25 s.
                if (angle <= -maxAngle)
                {
                    angle = -maxAngle;
                    incAng = !incAng;
                }
            }

            transform.eulerAngles = new Vector3(0, 0, angle);
        } 

    }
}
