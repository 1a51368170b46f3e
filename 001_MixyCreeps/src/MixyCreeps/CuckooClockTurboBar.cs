/*
 * Shows the bullet's remaining turbo fuel as an image fill from 1 to 0. Init records the bar's
 * offset from the bullet and refills it. Run then keeps the bar at that offset and updates the
 * fill. Penalty drains it, and IsEmpty reports when nothing is left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MixyCreeps
{
    public class CuckooClockTurboBar : MonoBehaviour
    {
     

        [Header("Internal References")]
        [SerializeField]
        private Vector2 offset;
        private Transform bulletPosition;
        public Image powerBarImage;



        private float size;

        public void Init(Transform bulletPosition)
        {
            gameObject.SetActive(true);
            this.bulletPosition = bulletPosition;
            // Offset is taken from current placement, so Init must run before the bullet is moved.
            offset = new Vector2(transform.position.x - bulletPosition.position.x, transform.position.y - bulletPosition.position.y);
            size = 1;
        }

        public void Run()
        {
            transform.SetPosition((Vector2)bulletPosition.position + offset);
            powerBarImage.fillAmount = size;
        }
  




        public void Penalty(float delta, float penalty)
        {
            size -= penalty * delta;
            // Clamping keeps the fill within 0..1, so IsEmpty becomes true exactly at 0.
            size = Mathf.Clamp(size, 0, 1);
        }

        public bool IsEmpty()
        {
            return size <= 0;
        }
    }
}
