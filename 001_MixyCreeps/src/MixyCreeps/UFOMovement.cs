/*
 * Pulls a flying body toward the held finger with a force that grows with the distance between
 * them. It posts start and stop notifications for the flight sound effect when tracking begins and
 * ends. The rigidbody comes from the inspector field, not from this object.
 */
using Altator.MessageSystem;
using UnityEngine;

namespace MixyCreeps
{
	public class UFOMovement : CreatureMovement
	{
		[Header("Internal References"), SerializeField]
		private Rigidbody2D rigidBody2d;

		private TouchTracking touchTracking;

		[SerializeField, Header("GameDesign")]
		private float maxForce = 80;
		[SerializeField]
		private float forceExponent = 2;
		[SerializeField]
		private float maxDelta = 200;

		private void Awake()
		{
			mainRb2d = rigidBody2d;
			touchTracking = GetComponent<TouchTracking>();
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			touchTracking.OnStartTracking += TouchTracking_OnStartTracking;
			touchTracking.OnEndTracking += TouchTracking_OnEndTracking;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			touchTracking.OnStartTracking -= TouchTracking_OnStartTracking;
			touchTracking.OnEndTracking -= TouchTracking_OnEndTracking;
		}

		private void TouchTracking_OnStartTracking(TouchTracking.TrackedTouch obj)
		{
			EventManager.Instance.PostNotification(EventNames.START_FX, this, FX_CLIP.UFO_FLIGHT);			
		}

		private void TouchTracking_OnEndTracking(TouchTracking.TrackedTouch obj)
		{
			EventManager.Instance.PostNotification(EventNames.STOP_FX, this, FX_CLIP.UFO_FLIGHT);
		}

		void FixedUpdate()
		{
			if(touchTracking.currentTouch != null)
			{
				var fingerPosition = (Vector2)Camera.main.ScreenToWorldPoint(touchTracking.currentTouch.touchPoint.Position);
				Vector2 MixyPosition = mainRb2d.transform.position;
				var deltaDistance = fingerPosition - MixyPosition;

				// MixyPosition lags behind finger position, so we determine the maximum delta-distance for maximum attraction force to also feel responsive.
				deltaDistance.x = Mathf.Clamp(deltaDistance.x / maxDelta, -1, 1);
				deltaDistance.y = Mathf.Clamp(deltaDistance.y / maxDelta, -1, 1);

				// Each axis is divided by maxDelta and clamped to ±1, then the magnitude is scaled
				// by maxForce and raised to forceExponent. With maxDelta 200, a 100-unit offset
				// along x gives (80 × 0.5)² = 1600. An offset of at least maxDelta on both axes
				// reaches (80 × 1.414)² ≈ 12800.
				var force = deltaDistance.normalized * Mathf.Pow(maxForce * deltaDistance.magnitude, forceExponent);
				mainRb2d.AddForce(force);
			}
		}
	}
}
