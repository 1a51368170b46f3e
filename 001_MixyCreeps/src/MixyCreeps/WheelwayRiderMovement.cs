/*
 * Rolls a wheel with torque toward the held half of the screen and jumps on an upward swipe while
 * grounded. Swipes come from a shared gesture singleton rather than from this object, so the
 * handler casts the sender to read its swipe vector.
 */
using TouchScript.Gestures;
using UnityEngine;

namespace MixyCreeps
{
	public class WheelwayRiderMovement : CreatureMovement
		{

		private TouchTracking touchTracking;

		[SerializeField, Header("GameDesign")]
		private float horizontalForce = 10;

		[SerializeField]
		private float jumpForce = 300;

		void Awake()
		{						
			touchTracking = GetComponent<TouchTracking>();		
			mainRb2d = GetComponent<Rigidbody2D> ();	
			groundYOffset = GetComponent<CircleCollider2D>().bounds.extents.y;		 	
		}		

		protected override void OnEnable()
		{
			base.OnEnable();
			GestureSingleton.Instance.SwipeGesture.Swiped += SwipeGesture_Swiped;
		}

		protected override void OnDisable()
		{
			// Unsubscribes only if the singleton still exists.
			if(GestureSingleton.Instance)
			{
				GestureSingleton.Instance.SwipeGesture.Swiped -= SwipeGesture_Swiped;
			}
			base.OnDisable();
		}

		void FixedUpdate()
		{
			if(touchTracking.currentTouch != null)
			{
				if(touchTracking.currentTouch.touchPoint.Position.x > Screen.width / 2)
				{
					// The torque is 2π times horizontalForce, about 62.8 with the default; a
					// negative value turns the wheel clockwise, so it rolls right.
					mainRb2d.AddTorque(-horizontalForce * 2 * Mathf.PI);						
				}
				else
				{                    
					mainRb2d.AddTorque(horizontalForce * 2 * Mathf.PI);
				}
			}
		}

		private void SwipeGesture_Swiped(object sender, System.EventArgs e)
		{
			var sG = sender as SwipeGesture;

			if(Vector2.Dot(sG.ScreenSwipeVector, Vector2.up) > 0 && IsOnGround(mainRb2d.transform.position))
			{
				mainRb2d.AddForce(Vector2.up * jumpForce);
			}
		}
	}
}
