/*
 * Measures the frame rate from the real time between frames: the last frame's rate and the
 * average since the counter started. GameManager sends both with LEVEL_END.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class FpsCounter : MonoBehaviour
    {
        public static FpsCounter Instance { get; private set; }

        public float AverageFPS { get; private set; }
        public float LastFPS { get; private set; }

        private int frames;
        private float elapsed;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        private void Update()
        {
            float frameTime = Time.unscaledDeltaTime;
            if (frameTime <= 0f)
                return;

            frames++;
            elapsed += frameTime;
            LastFPS = 1f / frameTime;
            AverageFPS = frames / elapsed;
        }
    }
}
