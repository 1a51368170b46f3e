/*
 * Recycles scrolling background pieces per theme. The nested pool instantiates the theme's
 * background prefab and records that theme on it. Each piece hands itself back through that theme
 * once it has scrolled far enough left of the camera, and it stays deactivated while pooled.
 */
using PathologicalGames;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public class Background : MonoBehaviour, Poolable
	{
		private Theme theme;

		[SerializeField] private float width = 25;
		public float Width => width;

		public class Pool : ThemePool<Background> 
		{
			public Pool(Theme theme) : base(theme) {
			}

			public Pool(Theme theme, int capacity) : base(theme, capacity) {
			}

			protected override Background NewObject() {
				var background = Instantiate(theme.Background);
				background.theme = theme;
				return background;
			}
		}
		
		private void Update() {
			var currentCameraRect = Camera.main.WorldSpaceCameraRect();
			// A piece is freed once its x plus one and a half widths is left of the view: with
			// width 25 and xMin 50, x must drop below 12.5.
			if (transform.position.x + width * 1.5f < currentCameraRect.xMin) {
				theme.FreeBackground(this);
			}
		}
		
		public void Erase() {
		}

		public void OnFree() {
			gameObject.SetActive(false);
		}

		public void OnObtain() {
			gameObject.SetActive(true);
		}
	}
}
