/*
 * Ground strip pooled from the database prefab. Applying a theme swaps in a random theme ground
 * sprite, and Destroy returns the strip through the theme rather than destroying it.
 */
using PathologicalGames;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public class Ground : Border
	{
		public class Pool : Pool<Ground> 
		{
			public Pool() {
			}

			public Pool(int capacity) : base(capacity) {
			}

			protected override Ground NewObject() {
				return Instantiate(ItemDatabase.Instance.GroundPrefab);
			}
		}
		
		public override void Destroy() {
			theme.Free(this);
		}

		protected override void ApplyTheme() {
			GetComponentInChildren<SpriteRenderer>().sprite = theme.Ground.Random();
		}
	}
}
