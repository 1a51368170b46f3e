/*
 * Swings the object's z rotation back and forth by up to angle degrees around its starting angle;
 * with speed 2 one full swing takes about 3.14 seconds.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class KeyMovement : MonoBehaviour
    {
        [SerializeField] float speed = 2;
        [SerializeField] float angle = 30;

        float startRotation;

        void Start()
        {
            startRotation = transform.eulerAngles.z;
        }

        void Update()
        {
            transform.rotation = Quaternion.Euler(0, 0, startRotation + Mathf.Sin(Time.time * speed) * angle);
        }
    }
}
