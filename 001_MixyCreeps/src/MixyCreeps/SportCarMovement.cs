/*
 * Drives two wheel joints with one shared motor. Holding the right half of the screen builds speed
 * by acceleration per second up to maxSpeed. Holding the left half stops the motor at once, and
 * with no touch the speed decays at half the rate down to zero.
 */
using DG.Tweening;
using UnityEngine;


namespace MixyCreeps
{
	public class SportCarMovement : CreatureMovement
	{
		[SerializeField]
		private float maxSpeed = 2500;
		[SerializeField]
		private float acceleration = 1000;

		[SerializeField]
		private float maxMotorTorque = 10000;

		private float speed = 0;

		[SerializeField]
		private WheelJoint2D frontWheel;
		[SerializeField]
		private WheelJoint2D rearWheel;

		private TouchTracking touchTracking;

		void Awake()
		{			
			touchTracking = GetComponent<TouchTracking>();
		}

		void FixedUpdate()
		{
			if(touchTracking.currentTouch != null)
			{
				if(touchTracking.currentTouch.touchPoint.Position.x > Screen.width / 2f)
				{
					// With the defaults, full speed takes 2.5 s, and coasting back from 2500 takes
					// 5 s.
					speed += acceleration * Time.deltaTime;

					if(speed > maxSpeed)
					{
						speed = maxSpeed;
					}
				}
				else
				{
					speed = 0;
				}
			}
			else
			{
				if(speed > 0)
				{
					speed -= (acceleration / 2) * Time.deltaTime;
				}

				if(speed < 0)
				{					
					speed = 0;
				}
			
			}


			JointMotor2D motor = new JointMotor2D();
			motor.motorSpeed = speed;
			motor.maxMotorTorque = maxMotorTorque;

			frontWheel.motor = motor;
			rearWheel.motor = motor;
		
		}

	}
}
