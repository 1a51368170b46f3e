/*
 * Builds and steers a chain of numbInstances Minion objects that act as one creature. InitState
 * spawns them under this transform, makes the first the head and the rest followers linked through
 * next, and starts each follower's staggered entry; targetToFollow tracks whichever minion is
 * head. A tap sets the head's jump flag and a release sets jumpCancel, and Minion.FixedUpdate
 * consumes both. A tap also posts the flap sound and sometimes spawns a feather. On a hit while
 * vulnerable the head is removed, the next minion is moved up to replace it, and invulnerability
 * with red blinking follows. base.Die runs only when no minion is left or the cause is a Door.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class MiniClonesMovement : CreatureMovement
    {
        static System.Action fb = null;

        [SerializeField]
        Minion minion;
        [SerializeField]
        ParticleSystem feather;

        ParticleSystem featherInstance;

        [SerializeField][Header("GameDesign")]
        int numbInstances = 4;
        [SerializeField]
        float initLag = 0.2f;
        [SerializeField]
        float InvulnerabilityDuration = 2.0f;
        [SerializeField]
        float blinkSpeed = 0.15f;             //blinking time
        [SerializeField]
        float particleProvability = 0.7f;

        public bool invulnerable { get; private set; }
        float invulnerabilityCount;

        List<Minion> minionList;

        TouchTapping touchTapping;

        void Awake()
        {
            touchTapping = this.GetComponent<TouchTapping>();
        }

        protected override void InitState()
        {
            creatureController.gameObject.SetActive(true);

            // Create minions
            minionList = new List<Minion>();
            for (int i = 0; i < numbInstances; ++i)
            {
                Minion m = Instantiate(minion);
                // Position is zeroed before SetParent with worldPositionStays false, so each
                // minion starts at this object's local origin.
                m.transform.position = Vector3.zero;
                m.transform.SetParent(transform, false);

                // Add minion to the list
                minionList.Add(m);
            }

            // Init the minion list
            for (int i = 0; i < numbInstances; ++i)
            {
                // The last minion gets no next, so position updates stop there.
                Minion next = i < numbInstances - 1 ? minionList[i + 1] : null;

                if (i == 0)
                {
                    // Index 0 becomes the physics-driven head; the index also picks each minion's
                    // eye sprite.
                    minionList[i].InitHead(next, this, i);
                }
                else
                {
                    minionList[i].InitFollower(next, this, i);

                    // With initLag 0.2, minion 1 starts its entry at once, minion 2 after 0.2 s
                    // and minion 3 after 0.4 s.
                    float lagTime = (i - 1) * initLag;
                    StartCoroutine(minionList[i].Wait(lagTime));
                }
            }

            // First minion is the target to follow
            targetToFollow = minionList[0].transform;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            touchTapping.OnBegan += TouchTapping_OnBegan;
            touchTapping.OnEnd += TouchTapping_OnEnd;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            touchTapping.OnBegan -= TouchTapping_OnBegan;
            touchTapping.OnEnd -= TouchTapping_OnEnd;
        }

        void TouchTapping_OnBegan(Vector2 obj)
        {
            if (minionList.Count > 0)
            {
                // The guard covers the moment after every minion has been removed.
                minionList[0].jump = true;
            }
            
            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.MINI_CLONE_FLAP);

            // Generate particle
            float rand = Random.Range(0.0f, 1.0f);
            // The feather spawns only when rand beats 0.7, about three taps in ten, at 5 units
            // right and 2 up from the head.
            if (rand > particleProvability && minionList.Count > 0)
            {
                featherInstance = Instantiate(feather);

                featherInstance.transform.SetPosition(new Vector2(minionList[0].transform.position.x + 5f, minionList[0].transform.position.y + 2f));
            }
        }

        void TouchTapping_OnEnd(Vector2 obj, float duration)
        {
            if (minionList.Count > 0)
            {
                minionList[0].jumpCancel = true;
            }
        }

        public void MinionDie()
        {
            if (!minionList.IsEmpty())
            {
                // Run particles
                RunEndParticles(() =>
                {
                    Debug.Log("Puf!");
                });

                // Destroy the top minion
                Minion topMinion = minionList[0];
                topMinion.gameObject.SetActive(false);
                // Removing index 0 shifts the next minion into the head slot.
                minionList.Remove(topMinion);

                // If thera are more minions alive
                if (!minionList.IsEmpty())
                {
                    // Move next minion on the screen
                    Vector3 nextPos = topMinion.transform.position;
                    // The replacement is sent to a fixed height of 18 at the dead head's x;
                    // GoToPosition then adds the distance the chain moves meanwhile.
                    nextPos.y = 18.0f;
                    // StartCoroutine runs up to the first yield, so invulnerable is already true
                    // when RunBlink checks its loop; starting them in reverse order would end the
                    // blink at once.
                    StartCoroutine(RunInvulnerability());
                    StartCoroutine(RunBlink());

                    minionList[0].GoToPosition(nextPos);

                    // This minion is the new target to follow
                    targetToFollow = minionList[0].transform;
                }
            }
        }

        IEnumerator RunBlink()
        {
            invulnerabilityCount = 0.0f;

            // Toggles every blinkSpeed seconds until invulnerability ends, so 2 s at 0.15 gives
            // about 13 toggles; the loop after it leaves every minion visible.
            while (invulnerable)
            {
                if (invulnerabilityCount >= blinkSpeed)
                {
                    invulnerabilityCount = 0.0f;

                    // Change colour/visible on all minions
                    foreach (Minion chick in minionList)
                    {
                        chick.Visible = !chick.Visible;
                    }
                }

                invulnerabilityCount += Time.deltaTime;
                yield return null;
            }

            foreach (Minion chick in minionList)
            {
                chick.Visible = true;
            }
        }

        IEnumerator RunInvulnerability()
        {
            invulnerable = true;

            yield return new WaitForSeconds(InvulnerabilityDuration);

            invulnerable = false;
        }

        /// <summary>
        /// While invulnerable a hit removes no minion, but a Door cause still ends the creature
        /// whatever the count.
        /// </summary>
        public override void Die(CauseOfEndLevel cause)
        {
            if (!invulnerable)
            {
                MinionDie();
            }

            if (minionList.Count == 0 || cause.Item is Door)
            {
                base.Die(cause);
            }
        }
    }
}
