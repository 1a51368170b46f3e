/*
 * Places a visual body on a wheel's rigidbody each frame and tilts it toward the half of the
 * screen being held, easing back upright when no touch is active. Whenever the target tilt
 * changes, the easing restarts from the current rotation, so switching sides mid-turn does not
 * snap.
 */
using UnityEngine;

namespace MixyCreeps
{
	public class WheelwayRiderBody: MonoBehaviour {

		private TouchTracking touchTracking;

		[SerializeField, Header("Internal References")]
		private Rigidbody2D wheel;		

		private float interpolation;
		private Quaternion right;
		private Quaternion left;	
		private Quaternion targetAngle;
		private Quaternion startAngle;
		private Quaternion? lastTargetAngle;

		[SerializeField, Header("Visual")]
		private float maxTiltingAngle = 45f;	

		private Quaternion vertical = Quaternion.identity;

		void Awake()
		{			
			touchTracking = wheel.GetComponent<TouchTracking>();		
		
			right = Quaternion.Euler(0, 0, -maxTiltingAngle);
			left = Quaternion.Euler(0, 0, maxTiltingAngle);					
		}

		void LateUpdate()
		{
			if(touchTracking.currentTouch != null)
			{
				if(touchTracking.currentTouch.touchPoint.Position.x > Screen.width / 2)
				{					
					targetAngle = right;
				}
				else
				{
					targetAngle = left;
				}
			}
			else
			{				
				targetAngle = vertical;
			}

			transform.position = wheel.position;

			if (lastTargetAngle == null || lastTargetAngle != targetAngle)
			{
				lastTargetAngle = targetAngle;
				startAngle = transform.rotation;
				interpolation = 0;
			}

			interpolation += Time.deltaTime;
			interpolation = Mathf.Clamp01(interpolation);
			// The eased factor sqrt(t)·(2 − t) rises quickly: 0.25 s after a change it is already
			// 0.875, and t is clamped to 1 after one second.
			transform.rotation = Quaternion.Slerp(startAngle, targetAngle, Mathf.Pow(interpolation, 0.5f) * (2 - interpolation));
		}
	}
}
