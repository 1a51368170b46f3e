/*
 * Teleports a statue to the point where the player lifts the finger, if that spot is free of
 * ground and damage items and inside the game area. While the finger is down, a probe collider and
 * one of two particle markers follow it to show whether the spot is valid. A release runs a shrink
 * tween, a move and a grow tween, with state Lock and then Start during the effect and Ready
 * afterwards. A release made during the effect is buffered and replayed once the grow tween
 * finishes, provided the spot is still free.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace MixyCreeps
{
	public class WoodenStatueMovement : CreatureMovement
		{
		[SerializeField, Header ("Internal References")]
		private Rigidbody2D rigidBody2d;
		[SerializeField]
		private Transform checkProjection;

		[FormerlySerializedAs("invalidProjectionParticles"), SerializeField]
		private ParticleSystem invalidProjectionPrefab;
		[SerializeField, FormerlySerializedAs("validProjectionParticles")]
		private ParticleSystem validProjectionPrefab;

		TouchTracking touchTracking;
		ParticleSystem invalidInst;
		ParticleSystem validInst;
		Vector2 finger;
		Vector2 target;
		Vector2 cameraSpeedOffset;
		Collider2D checkProjectionCol;
		public State state;
		bool bufferEntry;

		private Vector2 projectSize;
		private bool isFreeZone;

		[Header("GameDesign"), SerializeField]
		private float disapearCount = 1;

		/// <summary>
		/// Lock covers the shrink, Start covers the regrow, and only Ready lets a release teleport
		/// at once.
		/// </summary>
		public enum State
		{
			Lock,
			Start,
			Ready
		}

		void Awake()
		{
			mainRb2d = rigidBody2d;
			touchTracking = GetComponent<TouchTracking>();	
			// Keeps the probe from colliding with the statue's own collider. The two markers are
			// instantiated once, parented to the CreatureController and kept hidden until a touch
			// shows them.
			Physics2D.IgnoreCollision(checkProjection.GetComponent<Collider2D>(), mainRb2d.GetComponent<Collider2D>());	
			checkProjectionCol = checkProjection.GetComponent<Collider2D>();

			invalidInst = Instantiate(invalidProjectionPrefab);
			validInst = Instantiate(validProjectionPrefab);		
			var controllerRef = GetComponentInParent<CreatureController>();
			invalidInst.transform.SetParent(controllerRef.transform);
			validInst.transform.SetParent(controllerRef.transform);
			invalidInst.gameObject.SetActive(false);
			validInst.gameObject.SetActive(false);
			state = State.Ready;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			touchTracking.OnStartTracking += OnStartTracking;
			touchTracking.OnEndTracking += OnEndTracking;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			touchTracking.OnStartTracking -= OnStartTracking;
			touchTracking.OnEndTracking -= OnEndTracking;
		}

		protected override void Start()
		{
			cameraSpeedOffset = new Vector2(0,0);
			projectSize = new Vector2(invalidInst.transform.localScale.x, invalidInst.transform.localScale.y);
            
		}

		private void OnStartTracking(TouchTracking.TrackedTouch obj)
		{
			Altator.MessageSystem.EventManager.Instance.PostNotification(EventNames.START_FX,this,FX_CLIP.WANYUDO_REPEL);			
		}

		private void OnEndTracking(TouchTracking.TrackedTouch obj)
		{
			Altator.MessageSystem.EventManager.Instance.PostNotification(EventNames.STOP_FX,this,FX_CLIP.WANYUDO_REPEL);
			validInst.gameObject.SetActive(false);
			invalidInst.gameObject.SetActive(false);         
			// isFreeZone holds the value from the last Update, taken where the probe was last
			// placed.
			if(isFreeZone)
			{	            
				if(state == State.Ready)
				{
					StartTransportation();					
				}
				else
				{ 
					bufferEntry = true;
				}
			}            
		}

		void Update()
		{
            // This is computed every frame, even with no touch, so it always reflects the probe's
            // latest position.
            isFreeZone = !IsProjectionColision();
            if (touchTracking.currentTouch != null) 
            {
                finger = touchTracking.currentTouch.touchPoint.Position;
                checkProjection.transform.SetPosition(Camera.main.ScreenToWorldPoint(finger));
                invalidInst.transform.SetPosition(Camera.main.ScreenToWorldPoint(finger));
                validInst.transform.SetPosition(Camera.main.ScreenToWorldPoint(finger));
                validInst.gameObject.SetActive(isFreeZone);
                invalidInst.gameObject.SetActive(!isFreeZone);
            }
		}


		void StartTransportation()
		{			
			state = State.Lock;
			target = Camera.main.ScreenToWorldPoint(finger);
			mainRb2d.isKinematic = true;
			// With disapearCount 1, the statue stays kinematic for up to 1 s. It shrinks over 0.5
			// s (0.15 s growing to 1.25, then 0.35 s down to zero) before Transport runs.
			StartCoroutine (DoKinematic(disapearCount));
			StartDissapear();

			Altator.MessageSystem.EventManager.Instance.PostNotification(EventNames.TRIGGER_FX,this,FX_CLIP.STATUE_TELEPORT);

		}

		void StartDissapear()
		{				
			DOTween.Sequence()
				.Append(transform.DOScale(1.25f, disapearCount * 0.15f).SetEase(Ease.OutQuad))
				.Append(transform.DOScale(0.0f, disapearCount * 0.35f)).OnComplete(() => Transport());
		}

		void StartAppear(float time)
		{
			DOTween.Sequence()
				.Append(transform.DOScale(1.25f, time * 0.75f).SetEase(Ease.OutQuad))
				.Append(transform.DOScale(1.00f,time * 0.25f).SetEase(Ease.OutBounce)).OnComplete(() => DoReady());
		}

		void DoReady()
		{
			// A buffered release is honored only if the spot under the probe is still free now;
			// either way the flag is cleared.
			if(bufferEntry && isFreeZone)
			{				
				bufferEntry = false;
				StartTransportation();
			}
			else
			{
				bufferEntry = false;
				state = State.Ready;
			}
		}

		void Transport()
		{
			// cameraSpeedOffset is zero, as set in Start.
			transform.SetPosition(target +cameraSpeedOffset);
			transform.eulerAngles = new Vector3 (0, 0, 0);
			mainRb2d.velocity = new Vector2 (0, 0);
			mainRb2d.isKinematic = false;			
			state = State.Start;
			// The regrow takes half of disapearCount; with the default that is 0.375 s growing and
			// 0.125 s settling.
			StartAppear(disapearCount/2);
		}

		IEnumerator DoKinematic(float suspensionTime)
		{
			mainRb2d.isKinematic = true;
			yield return new WaitForSeconds (suspensionTime);
			mainRb2d.isKinematic = false;				
		}

		bool IsProjectionColision()
		{
			// Any ground or damage item overlapping the probe's bounds, or a probe outside the
			// game area, marks the spot as invalid.
			var collisions = Physics2D.OverlapAreaAll(checkProjectionCol.bounds.min, checkProjectionCol.bounds.max, Layers.GROUND.Mask | Layers.DAMAGE_ITEM.Mask);
			return collisions.Length > 0 || !IsInGameArea(checkProjectionCol.transform.position);
		}
	}
}
