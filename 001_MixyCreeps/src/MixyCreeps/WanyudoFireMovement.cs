/*
 * Spins the fire wheel in random jerks. A coroutine started in Awake waits a random time between
 * the frequency bounds, then applies a random torque between minTorque and maxTorque. It flips the
 * sign after every push, so the pushes alternate direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    public class WanyudoFireMovement : MonoBehaviour
    {
        [SerializeField]
        private float maxTorque = 1500.0f;
        [SerializeField]
        private float minTorque = 800.0f;
        [SerializeField]
        public float maxFrequencyTorque = 1.0f;
        [SerializeField]
        public float minFrequencyTorque = 0.2f;

        private Rigidbody2D rb2d;
        private bool torqueDir = false;

        //--------------------------------------------------------------------------------------------------------------
        void Awake()
        {
            rb2d = GetComponent<Rigidbody2D>();
            StartCoroutine(PutTorque());
        }

        // Coroutines --------------------------------------------------------------------------------------------------
        private IEnumerator PutTorque()
        {
            while (true)
            {
                // With the defaults the wait is 0.2 to 1 second, and the float Random.Range can
                // return either end.
                yield return new WaitForSeconds(Random.Range(minFrequencyTorque, maxFrequencyTorque));
                float tForce = Random.Range(minTorque, maxTorque);
                // torqueDir starts false, so the first push is positive torque, which is
                // counter-clockwise in Unity 2D.
                rb2d.AddTorque((torqueDir) ? -tForce : tForce);
                torqueDir = !torqueDir;
            }
        }
    }
}
