/*
 * Steers a flyer by tilting it. Holding a touch turns the nose down at rotationSpeed degrees per
 * second, and releasing turns it back up, always within plus or minus maxRotationAngle.
 */
using UnityEngine;

namespace MixyCreeps
{
	public class PterodactylMovement : CreatureMovement
		{
		TouchTracking touchTracking;

		[SerializeField, Header ("GameDesign")]
		private float rotationSpeed = 120f;
		[SerializeField]
		private float maxRotationAngle = 40f;

		float angle = 0;

		void Awake()
		{		
			touchTracking = GetComponent<TouchTracking>();
			mainRb2d = GetComponent<Rigidbody2D> ();
			mainRb2d.velocity = Vector2.right * BaseSpeed;
		}

		void Update()
		{			

			if(touchTracking.currentTouch != null)
			{
				angle -= rotationSpeed * Time.deltaTime;					
			}
			else
			{
				angle += rotationSpeed * Time.deltaTime;
			}
			angle = Mathf.Clamp (angle, -maxRotationAngle, maxRotationAngle);
		}

		void FixedUpdate()
		{
			transform.eulerAngles = new Vector3(0, 0, angle);
			Vector2 direction = MathExtension.Direction (angle);
			// Dividing BaseSpeed by the x component keeps horizontal velocity equal to BaseSpeed
			// at any tilt; if x is 0.5 the overall speed doubles.
			float clampSpeed = BaseSpeed / direction.x;
			mainRb2d.velocity = MathExtension.Direction (angle) * clampSpeed;
		}
	}
}
