/*
 * Shared base for the game cameras. Init gathers every child Camera, takes the first one's
 * orthographic size as the maximum and half of it as the minimum, and resets all of them to the
 * maximum. Subclasses move along X in LateUpdate after calling the base, which pins Y to 0.
 * PlayZoomIn and PlayZoomOut start coroutines that drive the size of every child camera between
 * those bounds over a given time and raise isRunningZoom meanwhile. Init must run before zooming,
 * because the coroutines use the cameras array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    public abstract class CameraBehaviour : MonoBehaviour
    {
        public bool isRunningZoom { get; private set; }
        /// <summary>
        /// Seconds elapsed in the running zoom; both zoom coroutines reset and advance this same
        /// field.
        /// </summary>
        private float count;


        public CreatureController Target{ get; set; }
        protected float offsetX;
        public float yOffsetZoom { get; set; }


        protected float speed;
        public virtual float Speed => speed;

        public bool isPlaying { get; set; }
        public float OffsetX => offsetX;


        Camera[] cameras;
        protected float maxOrthographicSize { get; private set; }
        public float minOrthographicSize { get; private set; }
        public float currentOrthographicSize { get; private set; }


        void Awake()
        {
            Application.targetFrameRate = 30;
        }

        protected void Init(Vector2 initPosition)
        {
            cameras = GetComponentsInChildren<Camera>();
            maxOrthographicSize = cameras[0].orthographicSize;
            minOrthographicSize = maxOrthographicSize * .5f;
            currentOrthographicSize = maxOrthographicSize;
            foreach (var camera in cameras)
                camera.orthographicSize = currentOrthographicSize;

            yOffsetZoom = initPosition.y;
        }



        protected virtual void LateUpdate()
        {
            transform.SetY(0);
        }

        public void PlayZoomIn(float time)
        {
            StartCoroutine(RunZoonIn(time));
        }

        public void PlayZoomOut(float time)
        {
            StartCoroutine(RunZoonOut(time));
        }


        IEnumerator RunZoonIn(float time)
        {
            

            count = 0;
            isRunningZoom = true;
            while (currentOrthographicSize > minOrthographicSize)
            {

                foreach (var camera in cameras)
                {
                    var dif = maxOrthographicSize - minOrthographicSize;
                    // Size falls linearly from max to min: with max 10, min 5 and time 1, at count
                    // 0.5 it is 10 - 2.5 = 7.5; Lerp clamps once count reaches time, giving min
                    // and ending the loop.
                    currentOrthographicSize = (maxOrthographicSize) - Mathf.Lerp(0, dif, (count / time));
                    camera.orthographicSize = currentOrthographicSize;
                }
                count += Time.deltaTime;
                yield return null;
            }

            currentOrthographicSize = minOrthographicSize;
            isRunningZoom = false;
        }

        IEnumerator RunZoonOut(float time)
        {
            count = 0;
            isRunningZoom = true;
            while (currentOrthographicSize < maxOrthographicSize)
            {
                foreach (var camera in cameras)
                {
                    // Starts from min whatever the current size, and reaches max once count
                    // reaches time.
                    currentOrthographicSize = Mathf.Lerp(minOrthographicSize, maxOrthographicSize, (count / time));
                    camera.orthographicSize = currentOrthographicSize;
                }
                count += Time.deltaTime;
                yield return null;
            }

            currentOrthographicSize = maxOrthographicSize;
            isRunningZoom = false;
        }
    }
}
