/*
 * Drives a runner that moves right at a constant BaseSpeed and reacts to touch. A press on the
 * ground jumps, and a press while falling starts a timed glide. Lifting the finger while still
 * rising pulls the body down to cut the jump short. Touch start and end arrive as TouchTracking
 * events, subscribed in OnEnable and removed in OnDisable. The glide coroutine and the press
 * handler share canGlide, so a new glide can begin only after the previous glide and its lock
 * delay have run out or the body has landed.
 */
using System.Collections;
using UnityEngine;

namespace MixyCreeps
{
	public class OstrichMovement : CreatureMovement
		{
		private Animator animator;
		private TouchTracking touchTracking;

		[SerializeField, Header("GameDesign")]
		private float jumpForce = 2500f;
		[SerializeField]
		private float fallForce = 100f;

		[SerializeField]
		private float glideDuration = 0.8f;
		[SerializeField]
		private float glideLockDelay = 0.2f;
		private bool canGlide = true;

		void Awake ()
		{
			touchTracking = GetComponent<TouchTracking>();
			mainRb2d = GetComponent<Rigidbody2D> ();
			animator = GetComponent<Animator> ();
			groundYOffset = transform.position.y + 0.1f;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			touchTracking.OnStartTracking += TouchTracking_OnStartTracking;
			touchTracking.OnEndTracking += TouchTracking_OnEndTracking;
		}

		protected override void OnDisable ()
		{
			touchTracking.OnStartTracking -= TouchTracking_OnStartTracking;
			touchTracking.OnEndTracking -= TouchTracking_OnEndTracking;
			base.OnDisable ();
		}

		private void TouchTracking_OnStartTracking(TouchTracking.TrackedTouch obj)
		{
			if(IsOnGround(mainRb2d.transform.position)) 
			{
				Jump();
			}
			else if(mainRb2d.velocity.y < 0)
			{
				Glide();
			}
		}

		private void TouchTracking_OnEndTracking(TouchTracking.TrackedTouch obj)
		{
			if(mainRb2d.velocity.y > 0) 
			{
				Fall();
			}
		}

		void Update () 
		{
			animator.SetBool ("onground", IsOnGround(mainRb2d.transform.position));
		}

		/// <summary>
		/// Each frame for up to duration seconds, turns gravity off and holds vertical velocity at
		/// zero. It then restores the saved gravity scale and keeps gliding locked for delay more
		/// seconds. Landing ends either phase early. With 0.8 and 0.2, a glide lasts at most 0.8 s
		/// and the next one can start 1 s after the first.
		/// </summary>
		IEnumerator LockGlideFor (float duration, float delay)
		{
			canGlide = false;

			float gravityScale = mainRb2d.gravityScale;
			float countDown = duration;

			while (countDown > 0 && !IsOnGround(mainRb2d.transform.position))
			{
				countDown -= Time.deltaTime;
				mainRb2d.gravityScale = 0;
				mainRb2d.velocity = new Vector2 (mainRb2d.velocity.x, 0);
				animator.SetBool ("gliding", true);
				yield return null;
			}

			mainRb2d.gravityScale = gravityScale;
			animator.SetBool ("gliding", false);

			countDown = delay;
			while (countDown > 0 && !IsOnGround(mainRb2d.transform.position))
			{
				countDown -= Time.deltaTime;
				yield return null;
			}

			canGlide = true;

		}

		private void Jump()
		{
			mainRb2d.AddForce (Vector2.up * jumpForce);

		}

		private void Glide()
		{

			if(canGlide) 
			{
				StartCoroutine (LockGlideFor (glideDuration, glideLockDelay));
			}
		}


		/// <summary>
		/// The downward push grows with the current vertical speed: at 5 units/s and fallForce 100
		/// the force is 500.
		/// </summary>
		private void Fall()
		{

			var speed = mainRb2d.velocity;
			mainRb2d.AddForce (Vector2.down * Mathf.Abs(speed.y) * fallForce);

		}

		void FixedUpdate ()
		{
			Vector2 velocity = mainRb2d.velocity;
			// Velocidade do personagem no eixo x é constante, baseada no Game Design
			velocity.x = BaseSpeed;
			mainRb2d.velocity = velocity;
		}
	}
}
