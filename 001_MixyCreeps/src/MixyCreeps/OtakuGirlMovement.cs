/*
 * Lets a runner jump with a tap when grounded and make up to maxNumberAtack mid-air attacks. Each
 * attack stops the body, gives it a small upward lift and sets the animator's isFight flag.
 * Landing clears isFight and resets the attack counter in Update. EndFight clears the flag sooner,
 * so another air attack can start.
 */
using UnityEngine;

namespace MixyCreeps
{
	public class OtakuGirlMovement : CreatureMovement
		{
		[SerializeField]
		const int maxNumberAtack = 3;
		[SerializeField]
		int counterAtack;
		private Animator animator;
		private TouchTapping touchTapping;

		[SerializeField, Header("GameDesign")]
		private float forceJump = 2000f;
		[SerializeField]
		private float forceImpulseFight = 100f;

		void Awake ()
		{
			touchTapping = GetComponent<TouchTapping>();
			mainRb2d = GetComponent<Rigidbody2D> ();
			animator = GetComponent<Animator> ();
			groundYOffset = 0.2f;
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
			if(IsOnGround(mainRb2d.transform.position)) 
			{
				mainRb2d.AddForce (Vector2.up * forceJump);
			}
			else if (!animator.GetBool("isFight") && counterAtack < maxNumberAtack)
			{
				// An air attack needs isFight cleared first, so attacks cannot overlap, and at
				// most three run per airborne stretch.
				counterAtack++;
				mainRb2d.velocity = Vector3.zero;
				mainRb2d.AddForce (Vector2.up * forceImpulseFight);
				animator.SetBool ("isFight", true);
			}
		}

		void Update () 
		{
			if(IsOnGround(mainRb2d.transform.position)) 
			{
				animator.SetBool ("isFight", false);
				counterAtack = 0;//atack counter reset
			}
			animator.SetBool ("isFloating", !IsOnGround(mainRb2d.transform.position));
		}

		void FixedUpdate ()
		{
			Vector2 velocity = mainRb2d.velocity;
			// Velocidade do personagem no eixo x é constante, baseada no Game Design
			velocity.x = BaseSpeed;
			mainRb2d.velocity = velocity;
		}

		public void EndFight()
		{
			animator.SetBool ("isFight", false);
			animator.Rebind();
		}
	}
}
