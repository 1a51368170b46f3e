/*
 * One visual block of a wall. Its texture is set through WallIndex or IsBorder on the mesh's
 * material instance. When scattered, it hides the mesh, bursts destruction particles, plays the
 * destruction sound and, after a random 0.2–1 s delay, returns to the theme pool. Obtaining it
 * again rebuilds the mesh and stops the emission. Touching it only plays an impact sound.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using Pooling;
using UnityEngine;
using Altator.MessageSystem;

namespace MixyCreeps
{
	public class WallPart : Item
	{
		[SerializeField] private GameObject mesh;
		[SerializeField] private ParticleSystem destruction;
		[SerializeField] public Texture[] BorderTextures;
		[SerializeField] public Texture[] CoreTextures;

		private Material material;

		public int WallIndex {
			// Picks the core texture at that index, so the value must lie within CoreTextures.
			set { material.SetTexture("_MainTex", CoreTextures[value]); }
		}
		
		public bool IsBorder {
			set {
				if (value) {
					material.SetTexture("_MainTex", BorderTextures.Random());
				} else {
					material.SetTexture("_MainTex", CoreTextures.Random());
				}
			}
		}

		protected override void Awake() {
			// Caches the material instance that the texture setters write to.
			material = mesh.GetComponent<MeshRenderer>().material;
		}

		public void Scatter(Vector2 epicenter, float baseForce) {
			mesh.SetActive(false);
			var emission = destruction.emission;
			emission.enabled = true;
			destruction.Emit(4);
			EventManager.Instance.PostNotification(
				EventNames.TRIGGER_FX,
				this,
				FX_CLIP.WALL_DESTRUCTION);
			StartCoroutine(Disappear());
		}

		private void ReBuild() {
			mesh.SetActive(true);
			var emission = destruction.emission;
			// Emission is switched off so a rebuilt part stops emitting destruction particles.
			emission.enabled = false;
		}

		private IEnumerator Disappear() {
			// The random delay makes the parts of one wall vanish at staggered times.
			yield return new WaitForSeconds(Random.Range(0.2f, 1f));
			Destroy();
		}

		public class Pool : ThemePool<WallPart> 
		{
			public Pool(Theme theme) : base(theme) {
			}

			public Pool(Theme theme, int capacity) : base(theme, capacity) {
			}
			
			protected override WallPart NewObject() {
				return Instantiate(theme.WallPart.Random());
			}
		}

		protected override void ApplyTheme() {
		}

		public override void TriggerBehaviour() {
			EventManager.Instance.PostNotification(
				EventNames.TRIGGER_FX,
				this,
				FX_CLIP.WALL_IMPACT);
		}

		public override void OnObtain() {
			base.OnObtain();
			ReBuild();
		}

		public override void Destroy() {
			theme.Free(this);
		}
	}
}
