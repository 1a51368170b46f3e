/*
 * Wobbles the trail vertically. A coroutine flips the sign of dir every frequency seconds, and
 * Update moves local y that way at variationSpeed, clamped to plus or minus delta.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    public class PizzaCatTrail : MonoBehaviour
    {
        [Header("Visual")]
        [SerializeField]
        private float delta = 0.1f;
        [SerializeField]
        private float frequency = 0.2f;
        [SerializeField]
        private float variationSpeed = 2.0f;

        /// <summary>
        /// This starts at 1, but the coroutine flips it before its first wait, so motion begins
        /// downward.
        /// </summary>
        private int dir = 1;

        //--------------------------------------------------------------------------------------------------------------
        void Awake()
        {
            StartCoroutine(Vibrate());    
        }

        
        //--------------------------------------------------------------------------------------------------------------
        void Update()
        {
            Vector3 posLocal = transform.localPosition;
            // With the defaults, y crosses from -0.1 to 0.1 in 0.1 s at speed 2. It then rests at
            // the clamp for the remaining 0.1 s of each half-period.
            posLocal.y = Mathf.Clamp(posLocal.y + dir * Time.deltaTime * variationSpeed, -delta, delta);
            transform.localPosition = posLocal;
        }

        //--------------------------------------------------------------------------------------------------------------
        IEnumerator Vibrate()
        {
            while (true)
            {
                dir *= -1;
                yield return new WaitForSeconds(frequency);
            }
        }
    }
}
