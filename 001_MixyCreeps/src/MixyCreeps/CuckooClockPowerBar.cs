/*
 * The cuckoo clock's shot power gauge. Shown when the charge starts, it begins empty; each Run
 * (every frame of the charge) moves it up to full and back down again, and the shot takes the
 * fill of that moment as its share of the maximum force.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class CuckooClockPowerBar : MonoBehaviour
    {
        [Header("GameDesign")]
        [SerializeField] private float fillsPerSecond = 1.5f;

        [Header("Internal References")]
        [SerializeField] private Image powerBarImage;

        private float elapsed;
        private float size;

        private void OnEnable()
        {
            elapsed = 0;
            size = 0;
        }

        public void Run()
        {
            elapsed += Time.deltaTime;
            // Goes 0 -> 1 -> 0 every two fills.
            size = 1 - Mathf.Abs(1 - (elapsed * fillsPerSecond) % 2);
            powerBarImage.fillAmount = size;
        }

        public float GetSizeToForce(float maxForce)
        {
            return size * maxForce;
        }
    }
}
