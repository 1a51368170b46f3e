/*
 * While a touch is held, applies a fixed torque each physics step, with its sign set by whether
 * the finger is now right or left of where the touch began, compared in world space.
 */
using UnityEngine;

namespace MixyCreeps
{
	public class SkateboarderMovement : CreatureMovement
		{
		[SerializeField, Header("GameDesign")]
		private float force = 30f;

		private TouchTracking touchTracking;

		void Awake()
		{
			touchTracking = GetComponent<TouchTracking>();
			mainRb2d = GetComponent<Rigidbody2D> ();
		}

		void FixedUpdate ()
		{
			if(touchTracking.currentTouch != null)
			{	
				var origin = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.initialPosition);
				var finalPoint = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);

				// A finger at exactly the starting x counts as left and gets positive torque.
				if(finalPoint.x > origin.x)
				{
					mainRb2d.AddTorque(-force);
				}
				else
				{
					mainRb2d.AddTorque(force);
				}

			}
		}
	}
}
