/*
 * Moves a rocking body, whose rigidbody and collider sit on a separate child object, with taps.
 * Each tap pushes it sideways toward the tapped point. It also pushes upward unless the body is
 * falling faster than threesholdVelocity. FixedUpdate caps its speed at maxVelocity, and the
 * ground check is overridden to measure from the body's collider.
 */
using UnityEngine;

namespace MixyCreeps
{
	public class ToyHorseMovement : CreatureMovement
		{
		[SerializeField, Header("Internal References")]
		private GameObject body;

		private Vector2 touchPositionOrigin;
		private PolygonCollider2D pcol2d;
		private TouchTapping touchTapping;

		[Header("GameDesign"), SerializeField]
		private float jumpForce = 200;

		[SerializeField]
		private float maxVelocity = 10;

		[SerializeField]
		private float threesholdVelocity = -1;

		void Awake ()
		{
			mainRb2d = body.GetComponent<Rigidbody2D> ();
			pcol2d = body.GetComponent<PolygonCollider2D> ();
			touchTapping = GetComponent<TouchTapping>();
			groundYOffset = 3.5f;
		}

		void FixedUpdate ()
		{
			if (mainRb2d.velocity.magnitude >= maxVelocity) 
			{
				mainRb2d.velocity = mainRb2d.velocity.normalized * maxVelocity;
			}
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			touchTapping.OnBegan += TouchTapping_OnBegan;
		}

		protected override void OnDisable ()
		{
			touchTapping.OnBegan -= TouchTapping_OnBegan;
			base.OnDisable ();
		}

		private void TouchTapping_OnBegan(Vector2 obj)
		{
			touchPositionOrigin = Camera.main.ScreenToWorldPoint(obj);
			Vector2 direction = (touchPositionOrigin - mainRb2d.position).normalized;

			if(CanJump())
			{				
				// The vertical part is made positive so a tap below the body still lifts it; a tap
				// 45° up-right gives 141 up and 70.7 sideways with jumpForce 200.
				mainRb2d.AddForce(new Vector2(0, Mathf.Abs(direction.y)) * jumpForce);
			}

			mainRb2d.AddForce(new Vector2(direction.x * 0.5f, 0) * jumpForce);

		}

		bool CanJump()
		{
			return mainRb2d.velocity.y >= threesholdVelocity;
		}

		protected override bool IsOnGround(Vector2 position, bool invertedGravity = false) 
		{					
			// The offset is recomputed on every call as the collider's extent below its center
			// plus 0.03, and the position argument is ignored in favor of the body's own position.
			groundYOffset = pcol2d.bounds.center.y - pcol2d.bounds.min.y + 0.03f;	
			return base.IsOnGround(mainRb2d.transform.position);	
		}

	}
}
