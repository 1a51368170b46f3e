/*
 * Portal item holding a public Sibling reference. It has no theme or trigger behaviour of its own,
 * and Destroy returns it to the theme pool.
 */
using Pooling;

namespace MixyCreeps
{
	public class Portal : Item
	{
		public Portal Sibling;
		
		public class Pool : Pool<Portal>
		{
			/// <inheritdoc />
			public Pool() { }

			protected override Portal NewObject() {
				return null;
			}
		}

		public override void Destroy() {
			theme.Free(this);
		}

		protected override void ApplyTheme() {
		}

		public override void TriggerBehaviour() {
		}
	}
}
