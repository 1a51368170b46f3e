/*
 * Base spike hazard. On wake it gives its mesh's own material instance a random texture from its
 * list; applying a theme and triggering do nothing here.
 */
using UnityEngine;

namespace MixyCreeps
{
	public abstract class Spikes : Item, Hazard
	{
		[SerializeField] protected Texture[] textures;
		protected Material material;

		protected override void Awake() {
			base.Awake();
			material = GetComponentInChildren<MeshRenderer>().material;
			material.SetTexture("_MainTex", textures.Random());
		}

		protected override void ApplyTheme() {
		}

		public override void TriggerBehaviour() {
		}
	}
}
