/*
 * Places a fire aura on the bird bullet each time Run is called. It copies the bullet's position
 * and rotates to its velocity angle. It then scales between minScale and the scale it had at Init,
 * according to how far the bullet's speed is between fastSpeed and maxSpeed.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class FireAuraDirectioncontroller : MonoBehaviour
    {
        [SerializeField] private Rigidbody2D birdBullet;
        private float minScale = 1;
        private Vector3 startScale;

        private CuckkoClockBullet bullet;

        // Use this for initialization
        public void Init(CuckkoClockBullet bullet)
        {
            this.bullet = bullet;
            this.startScale = transform.localScale;
            // Disables the component right after capturing the start scale; Run does not check
            // enabled, so calling it still works.
            this.enabled = false;
        }

        public void Run()
        {
            transform.SetPosition(birdBullet.transform.position);
            var angle = MathExtension.Angle(birdBullet.velocity, true);
            transform.eulerAngles = new Vector3(0, 0, angle);
            // Example: fastSpeed 10, maxSpeed 20 and a speed of 15 give per = 0.5, so the scale
            // sits halfway between 1 and the start scale. Vector3.Lerp clamps per to 0..1, so
            // speeds at or below fastSpeed give minScale and speeds above maxSpeed give the start
            // scale.
            float per = (bullet.rb2d.velocity.magnitude - bullet.fastSpeed) / (bullet.maxSpeed - bullet.fastSpeed);
            transform.localScale = Vector3.Lerp(minScale * Vector3.one, startScale, per);
        }

    }
}
