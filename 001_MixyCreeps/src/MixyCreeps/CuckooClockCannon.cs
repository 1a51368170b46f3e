/*
 * Sweeps the cannon's aim back and forth between 0 and maxAngle at speedRot degrees per second
 * whenever its owner calls Run. The current value is exposed as angle for aiming the shot.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CuckooClockCannon : MonoBehaviour
    {
        public float angle { get; private set; }

        [Header("GameDesign")]
        [SerializeField] private float maxAngle = 35;
        [SerializeField] private float speedRot = 160;

        private bool incAng;

        public void Run()
        {
            if (incAng)
            {
                angle += speedRot * Time.deltaTime;

                // Overshoot is clamped to the limit before reversing. At 160°/s a 0–35° sweep
                // takes about 0.22 s each way.
                if (angle >= maxAngle)
                {
                    angle = maxAngle;
                    incAng = !incAng;
                }
            }
            else
            {
                angle -= speedRot * Time.deltaTime;

                if (angle <= 0)
                {
                    angle = 0;
                    incAng = !incAng;
                }
            }

            transform.eulerAngles = new Vector3(0, 0, angle);
        }


    }
}
