/*
 * Scrolls this object right at a speed tied to the music tempo and stops at maxScroll. The last
 * instance to wake is the one exposed through the static instance.
 */
using UnityEngine;
using DG.Tweening;

namespace MixyCreeps.LevelGeneration
{
    public class CameraDebugScroll : MonoBehaviour
    {
        public static CameraDebugScroll instance;

        private float musicBeatsPerMinute = 115;
        public int beatFactor = 1;
        private float musicBeatsPerSecond { get { return musicBeatsPerMinute / 60; } }

        private int chunkWidth = 16;     // en Unity Units, un chunk es siempre de 16u de ancho
        /// <summary>
        /// At 115 bpm and beatFactor 1: 115 / 60 * 16 ≈ 30.67 units per second; beatFactor 2 halves
        /// it.
        /// </summary>
        private float scrollUnitsPerSecond { get { return musicBeatsPerSecond * chunkWidth / beatFactor; } }


        void Awake()
        {
            instance = this;
        }

        private float startScrollPosition;
        void Start()
        {
            startScrollPosition = transform.position.x;
        }

        public float maxScroll = 552f;
        public float playerCameraOffset = 2;
        void Update()
        {
            if (transform.position.x < maxScroll)
            {
                // Position comes from Time.time, the seconds since the game started, not since
                // Start.
                float x = startScrollPosition + scrollUnitsPerSecond * Time.time + playerCameraOffset;
                transform.position = new Vector3(x, transform.position.y, transform.position.z);
            }
            else
                transform.position = new Vector3(maxScroll, transform.position.y, transform.position.z);
        }
    }
}
