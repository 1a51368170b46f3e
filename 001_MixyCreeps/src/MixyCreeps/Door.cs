/*
 * A locked gate that opens itself. Each frame while closed, it checks whether it has entered the
 * camera's view and whether the run holds a key; if so, it spends the key and plays a DOTween
 * sequence. The sequence flies the key to the star, spins and lifts the star, and slides the two
 * halves apart, with the colliders disabled. Awake records every animated transform's start state
 * so that Close, which runs whenever the pool frees the door, can kill the sequence and restore
 * that state. The pool numbers doors as they are obtained, so their looks cycle through the
 * DoorSprites sets.
 */
using DG.Tweening;
using Altator.MessageSystem;
using PathologicalGames;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
	public class Door : Item, Hazard
	{
		[SerializeField] private DoorSprites doorSprites;
		[SerializeField] private ParticleSystem openParticles;
		[SerializeField] private ParticleSystem openParticles2;
		[SerializeField] private ParticleSystem starParticles;
		[SerializeField] private float displacementAmount = 45;

		[SerializeField] private GameObject upperPart;
		[SerializeField] private GameObject lowerPart;
		[SerializeField] private GameObject key;
		[SerializeField] private GameObject star;

		[SerializeField] private Collider2D upperCol;
		[SerializeField] private Collider2D lowerCol;
		
		private bool isOpenned;
		private Vector3 keyStartPosition;
		private Vector3 starStartPosition;
		private Vector3 upperDoorStartPosition;
		private Vector3 lowerDoorStartPosition;
		private Vector3 keyStartScale;
		private Vector3 starStartScale;
		private Vector3 upperDoorStartScale;
		private Vector3 lowerDoorStartScale;
		private SpriteRenderer DoorTop;
		private SpriteRenderer DoorBottom;
		/// <summary>
		/// Sequential number from the pool, used modulo the sprite set count to pick this door's
		/// look.
		/// </summary>
		private int id;
		private Sequence openSequence;

		public class Pool : Pool<Door> 
		{
			public Pool() {
				// Numbering restarts whenever a pool is constructed, because the counter is static
				// and shared by all door pools.
				doorId = 0;
			}
			
			public Pool(int capacity) : base(capacity) {
				doorId = 0;
			}

			private static int doorId = 0;
			
			protected override void OnObtain(Door @object) {
				@object.id = doorId;
				doorId += 1;
				base.OnObtain(@object);
			}

			protected override Door NewObject() {
				return Instantiate(ItemDatabase.Instance.DoorPrefab);
			}
		}

		protected override void Awake() {
			base.Awake();

			// Start positions and scales are cached once here, so Close can restore the door after
			// each opening.
			keyStartPosition = key.transform.localPosition;
			starStartPosition = star.transform.localPosition;
			upperDoorStartPosition = upperPart.transform.localPosition;
			lowerDoorStartPosition = lowerPart.transform.localPosition;
			keyStartScale = key.transform.localScale;
			starStartScale = star.transform.localScale;
			upperDoorStartScale = upperPart.transform.localScale;
			lowerDoorStartScale = lowerPart.transform.localScale;
			DoorTop = upperPart.GetComponent<SpriteRenderer>();
			DoorBottom = lowerPart.GetComponent<SpriteRenderer>();
		}

		protected override void Update() {
			if (!isOpenned) {
				var currentCameraRect = Camera.main.WorldSpaceCameraRect();

				// Opens as soon as its x is left of the view's right edge. Only one key is spent,
				// because Open sets isOpenned and that blocks later frames.
				if (transform.position.x < currentCameraRect.xMax && RunData.Keys > 0) {
					RunData.Keys--;
					EventManager.Instance.PostNotification("USE_KEY", this);
					Open();
				}
			}

			// The base update still runs, so the door is freed once it is far left of the view,
			// whether open or closed.
			base.Update();
		}
	
		public override void OnObtain() {
			base.OnObtain();
			// With three sprite sets, doors with ids 0, 1, 2 and 3 use sets 0, 1, 2 and 0.
			DoorTop.sprite = doorSprites.Sprites[id % doorSprites.Sprites.Length].Top;
			DoorBottom.sprite = doorSprites.Sprites[id % doorSprites.Sprites.Length].Bottom;
		}

		public override void OnFree() {
			base.OnFree();
			// Closing here means a reused door comes back shut, solid and with its parts in place.
			Close();
		}

		protected override void ApplyTheme() {
		}

		public override void TriggerBehaviour() {
		}

		private void Open() {
			isOpenned = true;
			RunData.OpenedDoorCount++;
			
			// Disable colliders
			upperCol.enabled = false;
			lowerCol.enabled = false;
			upperCol.transform.localScale =
				new Vector3(12, upperCol.transform.localScale.y, upperCol.transform.localScale.z);
			lowerCol.transform.localScale =
				new Vector3(12, lowerCol.transform.localScale.y, lowerCol.transform.localScale.z);

			// Opening time scales with camera speed as 15.5 divided by Speed. For example, Speed
			// 10 gives 1.55 s: the key flight takes about 0.39 s and the halves slide for 1.55 s.
			var cameraBehaviour = Camera.main.transform.parent.GetComponent<CameraBehaviour>();
			var actualLength = 16 - .5f;
			var time = actualLength / cameraBehaviour.Speed;
			var doorOpeningTime = 1 * time;

			// Kept in openSequence so Close can kill it if the door is freed mid-animation.
			var sequence = openSequence = DOTween.Sequence();
			// Append steps run one after another and Join steps run alongside the previous step:
			// key flight, open sound, star burst with scale and spin, star rise, particles and
			// drag sound, then both halves sliding apart. The key shrink is inserted at a fixed
			// 0.125 s and does not scale with speed.
			sequence.Append(key.transform
				                .DOMove(star.transform.position, doorOpeningTime * .25f, false)
				                .SetEase(Ease.OutExpo))
				.AppendCallback(() => {
						EventManager.Instance.PostNotification(
							EventNames.TRIGGER_FX,
							this,
							FX_CLIP.DOOR_OPEN);
					}
				)
				.Insert(.125f, key.transform
					        .DOScale(0, doorOpeningTime * .25f)
					        .SetEase(Ease.InBack))
				.AppendCallback(() => starParticles.Emit(30))
				.Join(star.transform
					      .DOScale(1.25f, doorOpeningTime * .5f)
					      .SetRelative()
					      .SetEase(Ease.OutBack))
				.Join(star.transform
					      .DORotate(Vector3.forward * 360, doorOpeningTime * .25f)
					      .SetRelative()
					      .SetEase(Ease.InOutExpo))
				.Append(star.transform
					        .DOMoveY(displacementAmount * 1.5f, doorOpeningTime * .25f, false)
					        .SetRelative()
					        .SetEase(Ease.InOutExpo))
				.AppendCallback(EmitParticles)
			.AppendCallback(() => {
					EventManager.Instance.PostNotification(
						EventNames.TRIGGER_FX,
						this,
						FX_CLIP.DOOR_DRAG);
				}
			)
				.Append(upperPart.transform
					        .DOMoveY(displacementAmount, doorOpeningTime, false)
					        .SetRelative()
					        .SetEase(Ease.InOutExpo))
				.Join(lowerPart.transform
					      .DOMoveY(-displacementAmount, doorOpeningTime, false)
					      .SetRelative()
					      .SetEase(Ease.InOutExpo));
		}

		private void Close() {
			isOpenned = false;
			// Null-conditional because a door freed before it ever opened has no sequence.
			openSequence?.Kill();
			upperCol.enabled = true;
			lowerCol.enabled = true;
			upperCol.transform.localScale =
				new Vector3(120, upperCol.transform.localScale.y, upperCol.transform.localScale.z);
			lowerCol.transform.localScale =
				new Vector3(120, lowerCol.transform.localScale.y, lowerCol.transform.localScale.z);
			key.transform.localPosition = keyStartPosition;
			star.transform.localPosition = starStartPosition;
			upperPart.transform.localPosition = upperDoorStartPosition;
			lowerPart.transform.localPosition = lowerDoorStartPosition;
			key.transform.localScale = keyStartScale;
			star.transform.localScale = starStartScale;
			upperPart.transform.localScale = upperDoorStartScale;
			lowerPart.transform.localScale = lowerDoorStartScale;
		}

		private void EmitParticles() {
			openParticles.Emit(10);
			openParticles2.Emit(10);
		}

		/// <summary>
		/// Returns the door to its theme pool rather than destroying the object.
		/// </summary>
		public override void Destroy() {
			theme.Free(this);
		}
	}
}
