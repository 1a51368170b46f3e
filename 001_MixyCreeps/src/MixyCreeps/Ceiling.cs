/*
 * Ceiling strip pooled from the database prefab. Applying a theme replaces the border's random
 * sprite with a random theme ceiling sprite, and Destroy returns the strip through the theme.
 */
using PathologicalGames;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public class Ceiling : Border
	{
		public class Pool : Pool<Ceiling> 
		{
			public Pool() {
			}

			public Pool(int capacity) : base(capacity) {
			}

			protected override Ceiling NewObject() {
				return Instantiate(ItemDatabase.Instance.CeilingPrefab);
			}
		}

		public override void Destroy() {
			theme.Free(this);
		}

		protected override void ApplyTheme() {
			spriteRenderer.sprite = theme.Ceiling.Random();
		}
	}
}
