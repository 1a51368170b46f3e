/*
 * Themed spike hazard. The pool instantiates a random prefab from the theme's ground spike list,
 * the Spikes base randomizes its texture on wake, and Destroy hands it back to the theme.
 */
using PathologicalGames;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public class GroundSpikes : Spikes
	{
		public class Pool : ThemePool<GroundSpikes>
		{
			public Pool(Theme theme) : base(theme) {
			}

			public Pool(Theme theme, int capacity) : base(theme, capacity) {
			}

			protected override GroundSpikes NewObject() {
				return Instantiate(theme.GroundSpikes.Random());
			}
		}
		
		public override void Destroy() {
			theme.Free(this);
		}
	}
}
