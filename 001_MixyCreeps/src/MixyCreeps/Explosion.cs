/*
 * Short-lived blast that grows its scale from 0 to 1 over 0.2 s, then destroys its own GameObject
 * instead of being pooled.
 */
using System.Collections;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace MixyCreeps
{
	public class Explosion : Item, Hazard
	{
		IEnumerator Start() {
			float progress = 0;
			float duration = .2f;
			var step = 1 / duration;
			
			while (progress < 1) {
				progress = Mathf.Min(1, progress + step * Time.deltaTime);
				// The 0.2 power front-loads the growth: halfway through, the scale is already
				// about 0.87.
				transform.localScale = Vector3.one * Mathf.Pow(progress, .2f);
				yield return null;
			}

			Destroy();
		}
		
		public override void Destroy() {
			Destroy(gameObject);
		}

		protected override void ApplyTheme() {
		}

		public override void TriggerBehaviour() {
		}
	}
}
