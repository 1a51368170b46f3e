/*
 * Drives the player creature: it wires collision hit boxes and policies to its movement, spreads
 * its sprites along Z, tracks run progress against door checkpoints every frame, and runs the end
 * of the level. Die and Win both post ON_BEGIN_END at once and ON_END_END later, Die after the
 * disappearance and a half-second wait, Win only once the cinematic has opened the chest and the
 * coin counter reports done. The isOver flag lets only the first of them act.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class CreatureController : MonoBehaviour
	{
        /// <summary>
        /// Null when the movement has no target; CameraFollow then keeps moving at metadata speed.
        /// </summary>
        public Vector2? PositionToFollow
        {
            get
            {
                if (movement.TargetToFollow == null)
                    return null;
                return movement.TargetToFollow.position;
            }
        }

        [HideInInspector]
        CreatureData creatureData;
        public CreatureData CreatureData
        {
            get { return creatureData; }
            // Takes effect only while the stored value is null, so the first non-null assignment
            // sticks.
            set
            {
                if (creatureData == null)
                {
                    creatureData = value;
                }
            }
        }

        [HeaderAttribute("Internal References")]
        [SerializeField]
        protected CreatureMovement movement;

        public Func<float> GetIdealOffsetX { get; set; }

        protected virtual void Awake()
        {
            movement.Init(this);
        }

        private void OnDestroy()
        {
            EventManager.Instance.RemoveListener(NotificationConstants.ON_COIN_COUNTER_DONE, this);
        }

        public void OnCreatureMovementReady()
        {
            // The order is important, the HitBoxes are dependent on the Policies
            foreach (var collider in GetComponentsInChildren<Collider2D>(true))
                AddHitBoxComponent(collider);

            // AddHitBoxComponent may add Invincible or Ignore policy components, so this second
            // pass also initialises those.
            foreach (var policy in GetComponentsInChildren<CreatureCollisionPolicy>(true))
                policy.Init(movement);
        }


		void Start()
		{
			RedistributeSpritesInZ();
		}

        void SetPositionIgnoringChildren(Transform t, Vector3 newPosition)
        {
            // Shifts every direct child back by the same delta, so children keep their world
            // positions: moving a parent by z +2 leaves a child at z 5 still at 5.
            var delta = newPosition - t.position;
            t.position += delta;
            foreach (var child in t)
                ((Transform) child).position -= delta;
        }

        [SerializeField] private bool ignoreRdistributeSpritesInZ;
        protected virtual void RedistributeSpritesInZ(float range = 1, float z0 = 0)
        {
            if (ignoreRdistributeSpritesInZ) return;
            List<float> originalDelta = new List<float>();
            float max = float.MinValue, min = float.MaxValue;
            // Both passes use the same traversal and Canvas filter, so the i-th delta recorded
            // here belongs to the i-th transform visited in the second pass.
            transform.Traverse( 
                t =>
                {
                    var delta = t.position.z - z0;
                    originalDelta.Add(delta);
                    max = Math.Max(delta, max);
                    min = Math.Min(delta, min);
                }, 
                t => !t.GetComponent<Canvas>());

            int i = 0;
            transform.Traverse(
                t =>
                {
                    var delta = originalDelta[i];
                    var newPosition = t.position;
                    ++i;
                    // Positive deltas are scaled by the largest, negative ones by the smallest,
                    // mapping into z0 ± range: deltas -2, 0 and 4 with range 1 become -1, 0 and 1.
                    if (delta > 0)                        
                        newPosition.z = z0 + range * delta / Math.Abs(max); // assume player is in 0,0 (doesn't really make sense otherwise)
                    else if (delta < 0)
                        newPosition.z = z0 + range * delta / Math.Abs(min);

                    SetPositionIgnoringChildren(t, newPosition);    
                },
                t => !t.GetComponent<Canvas>());
        }

        protected void AddHitBoxComponent(Collider2D col2D)
        {
            GameObject go = col2D.gameObject;
            CreatureCollisionPolicy pol = null;

            // Objects tagged Invincible or Ignore get their own policy component; every other
            // collider shares the policy on the creature's root object.
            switch (go.tag)
            {
                case "Invincible":
                    pol = go.GetOrAddComponent<InvincibleCollisionPolicy>();
                    break;

                case "Ignore":
                    pol = go.GetOrAddComponent<IgnoreCollisionPolicy>();
                    break;

                default:
                    pol = GetComponent<CreatureCollisionPolicy>();
                    break;
            }

            var hbox = go.GetOrAddComponent<CreatureHitBox>();
            hbox.Init(col2D, pol);
        }

        bool isOver = false;
        public void Die(CauseOfEndLevel cause)
        {
            // Later calls, including the Win that Update repeats each frame past the last door, do
            // nothing.
            if (isOver == false)
            {
                EventManager.Instance.PostNotification("ON_BEGIN_END", this, cause);
                isOver = true;

                // Disappearance animation, then DisappearCoroutine destroys this object after 0.5
                // s, then ON_END_END carries the cause.
                movement.PlayDisappearance(() =>
                {
                    Disappear(() => {
                        PostDieNotificatoin(cause);
                    });
                }
                    
                    );
            }
        }

        public void Win()
        {
            if (isOver == false)
            {
              
                EventManager.Instance.PostNotification("ON_BEGIN_END", this, new CauseOfEndLevel(CauseType.Win));
                isOver = true;

                // The disappearance runs alongside the cinematic; ON_END_END for a win is posted
                // by OnCoinCounterDone.
                movement.PlayDisappearance(() =>Disappear(null));

                PlayWinCinematic();
            }
        }

        private void OnCoinCounterDone(object Sender, object[] Params)
        {
            EventManager.Instance.RemoveListener(NotificationConstants.ON_COIN_COUNTER_DONE, this);
            PostWinNotification();
        }

        public void Update()
        {
            float checkpointMinX;

            // The checkpoint is the next unopened door, or none once all are open. Distance never
            // decreases and stops at the checkpoint: doors at 50 and 100, one opened, creature at
            // 120 gives max(old, min(120, 100)) = 100. PositionToFollow must be non-null here,
            // since .Value throws otherwise.
            if (RunData.OpenedDoorCount >= RunData.DoorPositions.Length)
                checkpointMinX = float.PositiveInfinity;
            else
                checkpointMinX = RunData.DoorPositions[RunData.OpenedDoorCount];

            // Player can't move past a door unless it has been opened
            RunData.Distance = Mathf.Max(RunData.Distance, Mathf.Min(PositionToFollow.Value.x, checkpointMinX));

            // With ascending door positions, Distance can pass the last door only after every door
            // is open.
            if (RunData.Distance > RunData.DoorPositions.Last())
                Win();
        }

        public void PlayWinCinematic()
        {
            var box = GameObject.FindObjectOfType<BigChest>();


            Sequence seqA = DOTween.Sequence();
            float explosionRange = 0;

            // Each star jumps to the creature, bursts out and flies back to where it was; all star
            // sequences run together in seqA, each starting 0.1 s after the previous one.
            for (int i = 0; i < box.Stars.Length; i++)
            {
                var st = box.Stars[i];
                st.gameObject.SetActive(true);

                Sequence seqB = DOTween.Sequence();


                var pos = st.position;
                st.SetXY(PositionToFollow.Value.x, PositionToFollow.Value.y);
                // The int overload of Random.Range excludes its maximum, so the burst height is 6
                // to 9 units, upward for even indices and downward for odd.
                float yoffset = UnityEngine.Random.Range(6, 10) * ((i % 2 == 0) ? 1 : -1);


                float time = .21f;
                // First 0.21 s: X covers 30% of the way from the creature toward the resting X
                // while Y shifts by yoffset; then 0.49 s back to the resting position, with three
                // 0.14 s spins from time 0.
                seqB.
                    Join(st.DOMoveX(Mathf.Lerp(st.position.x, pos.x, .3f), time, false).SetEase(Ease.InExpo)).
                    Join(st.DOMoveY(st.position.y + yoffset, time, false).SetEase(Ease.InSine));
                float x = 0.7f;
                seqB.
                    Append(st.DOMoveX(pos.x, .7f * x, false).SetEase(Ease.OutExpo)).
                    Join(st.DOMoveY(pos.y, .7f * x, false).SetEase(Ease.OutSine));


                seqB.Insert(0, st.DORotate(new Vector3(0, 0, 360), time * 2 / 3, RotateMode.Fast).SetRelative(true).SetEase(Ease.Linear).SetLoops(3));



                seqA.Join(seqB.SetDelay(explosionRange));

                explosionRange += .1f;
            }
            // The chest opens, and the coin counter is listened for, only after every star has
            // landed.
            seqA.OnComplete(() =>
            {
                box.Open();
                EventManager.Instance.AddListener(NotificationConstants.ON_COIN_COUNTER_DONE, this, OnCoinCounterDone);
            });
            seqA.Play();
        }

        void Disappear(Action callback)
        {
            StartCoroutine(DisappearCoroutine(callback));
        }

        IEnumerator DisappearCoroutine(Action callback)
        {
            yield return new WaitForSeconds(.5f);
            Destroy(gameObject);
            if (callback != null)
                callback();
        }


        void PostDieNotificatoin(CauseOfEndLevel cause) //With cause
        {
            EventManager.Instance.PostNotification("ON_END_END", this, cause);
        }

        void PostWinNotification()
        {
            EventManager.Instance.PostNotification("ON_END_END", this, new CauseOfEndLevel(CauseType.Win));
        }

    }
}
