/*
 * Spins a wheel joint's motor faster while the wheel is on the ground, adding acceleraion each
 * physics step up to maxSpeed; with 4 and 800 that takes 200 grounded steps.
 */
using UnityEngine;

namespace MixyCreeps
{
	public class SkateboarderWheel : CreatureMovement
		{
		[SerializeField]
		private float speed;

		[SerializeField]
		private float groundDistance = 0.2f;

		public float maxSpeed = 800f;
		public float acceleraion = 4;

		WheelJoint2D wheel;
		private JointMotor2D jointMotor;
		// Use this for initialization
		void Awake ()
		{
			mainRb2d = GetComponent<Rigidbody2D>();
			wheel = GetComponent<WheelJoint2D>();
			jointMotor = wheel.motor;
			groundYOffset = GetComponent<CircleCollider2D>().radius + groundDistance;

		}

		void Update ()
		{
		}

		void FixedUpdate ()
		{
			if(IsOnGround(mainRb2d.transform.position))
			{
				speed += acceleraion;
			}

			if(speed > maxSpeed)
			{
				speed = maxSpeed;
			}

			jointMotor.motorSpeed = speed;
			// JointMotor2D is a struct, so the edited copy must be assigned back to the joint to
			// take effect.
			wheel.motor = jointMotor;
		}
	}
}
