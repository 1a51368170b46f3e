/*
 * Runs a character at constant horizontal speed and flips gravity on each tap, mirroring the
 * sprite vertically and negating the rigidbody's gravity scale together. Each physics step reads
 * the gravity sign and tells IsOnGround which way is down for the floating animation.
 */
using DG.Tweening;
using UnityEngine;

namespace MixyCreeps
{

		public class SpaceWarriorMovement : CreatureMovement
		{

		private Animator animator;
		private TouchTapping touchTapping;

		void Awake ()
		{
			touchTapping = GetComponent<TouchTapping>();
			mainRb2d = GetComponent<Rigidbody2D> ();
			animator = GetComponent<Animator> ();
			groundYOffset = GetComponent<BoxCollider2D>().size.y;
			// Frozen rotation keeps the body upright while it flips between floor and ceiling.
			mainRb2d.freezeRotation = true;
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
			transform.localScale = new Vector3 (transform.localScale.x, -transform.localScale.y, 1);
			mainRb2d.gravityScale *= -1;
		}

		void FixedUpdate ()
		{

			var inverted = Mathf.Sign(mainRb2d.gravityScale) < 0 ;

			animator.SetBool ("isFloating", !IsOnGround(mainRb2d.transform.position, inverted));

			Vector2 velocity = mainRb2d.velocity;
			// Velocidade do personagem no eixo x é constante, baseada no Game Design
			velocity.x = BaseSpeed;
			mainRb2d.velocity = velocity;
		}
	}
}
