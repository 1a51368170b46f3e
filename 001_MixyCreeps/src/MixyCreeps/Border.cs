/*
 * Base for ground and ceiling strips. It picks a random sprite on wake and keeps a list of
 * candidates so RandomizeSprite does not repeat the sprite it picked last.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public abstract class Border : Item
	{
		[SerializeField] private Vector2 size;
		public Vector2 Size => size;

		[SerializeField] private Sprite[] sprites;
		protected SpriteRenderer spriteRenderer;

		private List<Sprite> availableSprites;

		protected override void Awake() {
			spriteRenderer = GetComponentInChildren<SpriteRenderer>();
			availableSprites = sprites.ToList();
			RandomizeSprite();
			base.Awake();
		}
		
		/// <summary>
		/// With sprites A, B, C: picking B leaves [A, C]; a later pick of A leaves [C, B].
		/// </summary>
		public void RandomizeSprite() {
			var previousSprite = spriteRenderer.sprite;
			spriteRenderer.sprite = availableSprites.Random();
			if (sprites.Length > 1) {
				availableSprites.Remove(spriteRenderer.sprite);
				if (previousSprite != null) {
					availableSprites.Add(previousSprite);
				}
			}
		}
		
		public override void TriggerBehaviour() {
		}
	}
}
