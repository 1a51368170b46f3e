/*
 * Collectible key. On trigger it adds one to the run's key count right away, then flies toward the
 * screen's top-left corner while shrinking. When the flight ends, it posts PICK_KEY and returns
 * itself to the theme pool.
 */
using DG.Tweening;
using Altator.MessageSystem;
using PathologicalGames;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public class Key : Item, Pickable
	{
		/// <summary>
		/// Keeps the same key from being counted twice if several triggers arrive before its flight
		/// ends.
		/// </summary>
		private bool picked;

		public class Pool : Pool<Key> 
		{
			public Pool() {
			}

			public Pool(int capacity) : base(capacity) {
			}
			
			protected override Key NewObject() {
				return Instantiate(ItemDatabase.Instance.KeyPrefab);
			}
		}
		
		public override void Destroy() {
			theme.Free(this);
		}

		protected override void ApplyTheme() {
			GetComponentInChildren<SpriteRenderer>().sprite = theme.Key;
		}

		public override void OnObtain() {
			base.OnObtain();
			// Reset because the pickup tween leaves the key shrunk and flagged.
			picked = false;
			transform.localScale = Vector3.one;
		}

		public override void TriggerBehaviour() {
			PickUp();
		}

		public void PickUp() {
			if (!picked) {
				picked = true;
				RunData.Keys += 1;
				var duration = .5f;
				// The target is the screen's top-left corner converted to world space, then moved
				// 15.5 units right.
				var endPos = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)) + Vector3.right * 15.5f;
				transform.position -= Vector3.forward * 5;
				var sequence = DOTween.Sequence();
				// X moves over the whole 0.5 s, Y starts a quarter of the way in and finishes with
				// it, and the scale eases to 0.75.
				sequence
					.Insert(.0f, transform.DOMoveX(endPos.x, duration).SetEase(Ease.InBack))
					.Insert(duration * .25f, transform.DOMoveY(endPos.y, duration * .75f).SetEase(Ease.InBack))
					.Insert(.0f, transform.DOScale(0.75f, duration).SetEase(Ease.InBack))
					.AppendCallback(() => {
						EventManager.Instance.PostNotification("PICK_KEY", this, 1);
					})
					.AppendCallback(() => {
						Destroy();
					});
				EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.KEY_PICKUP);
			}
		}
	}
}
