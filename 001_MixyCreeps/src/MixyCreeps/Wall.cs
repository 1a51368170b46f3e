/*
 * Invisible breakable wall built in code by its pool: a bare GameObject with a BoxCollider2D on
 * the ground layer. SetupCollision sizes the collider, and AddPart gives the wall its WallPart
 * visuals. Breaking disables the collider, shrinks each part, posts one SHOCK per part and
 * scatters it, then returns the wall to the pool. OnFree re-enables the collider and forgets the
 * parts.
 */
using System.Collections.Generic;
using DG.Tweening;
using Altator.MessageSystem;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public class Wall : Item, Breakable
	{
		private BoxCollider2D col;
		[SerializeField] private float breakingForce = 50;
		[SerializeField] private float explosionStrength = .5f;
		
		/// <summary>
		/// Empty so the base dispatcher setup does not run when AddComponent wakes the wall before
		/// its collider is added; the pool calls the setup afterwards.
		/// </summary>
		protected override void Awake() {
		}

		public void SetupCollision(Vector2 size) {
			GetComponent<BoxCollider2D>().size = size;
		}

		protected override void ApplyTheme() {
		}

		public override void TriggerBehaviour() {
		}

		public void Break(Vector2 impactPosition) {
			col.enabled = false;
			foreach (var wallPart in wallParts) {
				var part = wallPart; // Because the functions below are closures
				var sequence = DOTween.Sequence();
				sequence
					.Append(part.transform.DOScale(0, .1f).SetEase(Ease.InBack))
					.AppendCallback(() => {
						EventManager.Instance.PostNotification(
							"SHOCK",
							this,
							explosionStrength);
					})
					.AppendCallback(() => part.Scatter(impactPosition, breakingForce));
			}

			// The wall is freed at once, while the tweens on its parts keep running on their own.
			Destroy();
		}
		
		private List<WallPart> wallParts = new List<WallPart>();

		public void AddPart(WallPart wallPart) {
			wallParts.Add(wallPart);
			foreach (var part in wallParts) {
				part.transform.localScale = Vector3.one;
			}
		}

		public class Pool : Pool<Wall> 
		{
			public Pool() {
			}

			public Pool(int capacity) : base(capacity) {
			}

			protected override Wall NewObject() {
				var go = new GameObject("WallCollision");
				var wall = go.AddComponent<Wall>();
				wall.col = go.AddComponent<BoxCollider2D>();
				go.layer = Layers.GROUND.Layer;
				wall.SetupCollisionDispatcher();
				return wall;
			}
		}

		public override void OnFree() {
			wallParts.Clear();
			base.OnFree();
			transform.localScale = Vector3.one;
			// Restores the collider that Break disabled, so a reused wall blocks again.
			col.enabled = true;
		}

		public override void OnObtain() {
			base.OnObtain();
			transform.localScale = Vector3.one;
		}

		public override void Destroy() {
			theme.Free(this);
		}
	}
}
