/*
 * Moves a lizard creature right at BaseSpeed and, while a touch is tracked, fires a laser from its
 * eye toward the touch. The beam is limited to between minAngle and maxAngle and cut short by
 * ground. Holding the laser drains energy over energyTotalDuration seconds. At zero the laser
 * locks out and energy refills over reloadTime, and only a full bar ends the reload. The slider
 * mirrors energy, turning red on lockout and green when full.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class LizardMovement : CreatureMovement
    {
        [Header("GameDesign")]
        [SerializeField] float minAngle = -45;
        [SerializeField] float maxAngle = 45;
        [SerializeField] float energyTotalDuration = 2;
        [SerializeField] float reloadTime = 2;        
        /// <summary>
        /// Fixed at 1, so energy drains at 1/energyTotalDuration per second, e.g. 0.5 with the
        /// default 2.
        /// </summary>
        float energyMax = 1;
        [SerializeField] float energy = 1;
      
        [Header("Internal References")]

        [SerializeField] Transform eye = default;
        [SerializeField] Transform laser = default;
        [SerializeField] Slider energyBar = default;

        TouchTracking touchTracking;
        bool isReloading;

        //Components
        LizardLaser lizardLaser;

        void Awake()
        {
            touchTracking = GetComponent<TouchTracking>();
            mainRb2d = GetComponent<Rigidbody2D>();

            // Starts empty, so the first Update enters reload and the laser stays unavailable
            // until energy refills.
            energy = 0;
            DisableLaser();
            energyBar.minValue = 0;
            energyBar.maxValue = energyMax;
            lizardLaser = laser.GetComponentInChildren<LizardLaser>(true);
        }

        void FixedUpdate()
        {
            // Replaces the whole velocity each physics step, so vertical velocity is set to zero
            // as well.
            mainRb2d.velocity = Vector2.right * BaseSpeed;
        }

        void Update()
        {
            if (touchTracking.currentTouch != null && !isReloading)
            {
                EnableLaser();
                ShowLaserToward(touchTracking.currentTouch.touchPoint.Position);
                energy = Mathf.Max(0, energy - (energyMax / energyTotalDuration) * Time.deltaTime);
            }
            else
            {
                DisableLaser();
            }

            // Lockout begins only when energy reaches zero, not when the touch ends.
            if (energy <= 0)
            {
                energyBar.fillRect.GetComponent<Image>().color = Color.red;
                isReloading = true;
            }

            if (isReloading)
            {
                energy = Mathf.Min(energyMax, energy + (energyMax / reloadTime) * Time.deltaTime);
            }

            // Exact equality is reachable because the refill clamps to energyMax with Mathf.Min.
            if (energy == energyMax)
            {
                energyBar.fillRect.GetComponent<Image>().color = Color.green;
                isReloading = false;
            }
            energyBar.value = energy;
        }

        void ShowLaserToward(Vector2 touchPosition)
        {
            //Encontrar direção para o touch
            Vector2 direction = Camera.main.ScreenToWorldPoint(touchPosition) - eye.position;
            // Angle is in radians here, which is why the clamp converts the degree limits with
            // Deg2Rad.
            float angle = MathExtension.Angle(direction, false);

            //Limitar angula ve direcao
            angle = Mathf.Clamp(angle, minAngle * Mathf.Deg2Rad, maxAngle * Mathf.Deg2Rad);
            direction = MathExtension.Direction(angle, false);

            //Encontrar comprimento máximo para tiro            
            float maxLength;
            // Horizontal distance from the eye to the visible edge in the beam's direction.
            if (direction.x > 0)
            {
                maxLength = (CameraExtension.WorldSpaceCameraRect(Camera.main).xMax - eye.position.x);
            }
            else
            {
                maxLength = (CameraExtension.WorldSpaceCameraRect(Camera.main).xMin - eye.position.x);
            }

            // Divides by cos(angle) to turn the horizontal distance into beam length, e.g. 4 units
            // at 45° gives about 5.66.
            var laserLength = FindLaserLength(angle, maxLength / Mathf.Cos(angle));

            //Atualiza transform do tiro
            laser.position = eye.position;
            laser.rotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);
            eye.rotation = laser.rotation;
            Vector3 scale = laser.localScale;
            // The x scale is set to the length so the beam stretches to the hit point or the
            // screen edge.
            scale.x = laserLength;
            laser.localScale = scale;

            // The impact point lies laserLength along the clamped direction from the eye.
            lizardLaser.SetImpactPosition((Vector2)laser.position + direction * laserLength);
        }

        float FindLaserLength(float angle, float maxLength)
        {
            Vector2 direction = MathExtension.Direction(angle, false);
            // Only the ground layer stops the beam; if nothing is hit, the full length to the
            // screen edge is used.
            RaycastHit2D hit = Physics2D.Raycast(eye.position, direction, maxLength, Layers.GROUND.Mask);

            if (hit)
            {
                return hit.distance;
            }
            else
            {
                return maxLength;
            }
        }

        void EnableLaser()
        {
            laser.gameObject.SetActive(true);
        }

        void DisableLaser()
        {
            laser.gameObject.SetActive(false);
        }
    }
}
