/*
 * While a touch is held, each physics step moves the TargetJoint2D's target to the finger's world
 * point so the joint pulls the body there; after release the last target remains.
 */
using UnityEngine;

namespace MixyCreeps
{
	public class PuppetMovement : CreatureMovement
		{
		private TargetJoint2D targetJoint;
		TouchTracking touchTracking;

		void Awake()
		{
			targetJoint =  GetComponent<TargetJoint2D>();
			touchTracking = GetComponent<TouchTracking>();		
		}

		void FixedUpdate()
		{
			if(touchTracking.currentTouch != null)
			{
				targetJoint.target = Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);
			}
		}
	}
}
