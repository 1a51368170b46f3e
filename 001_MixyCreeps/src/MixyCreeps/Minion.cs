/*
 * One link in a follow-the-leader chain. The head has a dynamic Rigidbody2D: FixedUpdate holds its
 * x speed at the owner's BaseSpeed and launches it on jump flags, and Update tilts it toward its
 * velocity. Each Update a minion that is not waiting sends its position, angle and jump flag to
 * next, which queues them and replays one per frame, so followers retrace the head's path.
 * Followers start at zero scale, kinematic and without collider until the Wait tween ends. When a
 * head dies, GoToPosition locks the next minion and tweens it forward, and Promote then turns it
 * into a physical head.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace MixyCreeps
{
    public class Minion : MonoBehaviour
    {
        /// <summary>
        /// One frame's snapshot passed down the chain.
        /// </summary>
        private struct PositionAndAngle
        {
            public Vector3 position;

            public float angle;

            public bool jump;

            public PositionAndAngle(Vector3 newPosition, float newAngle, bool newJump)
            {
                position = newPosition;
                angle = newAngle;
                jump = newJump;
            }
        }

        [SerializeField]
        Sprite[] spriteEyes;
        [SerializeField]
        SpriteRenderer[] spriteRenderEyes;

        [SerializeField]
        SpriteRenderer wingLeft;
        [SerializeField]
        SpriteRenderer wingRight;

        [SerializeField][Header("GameDesign")]
        float jumpImpulse = 70.0f;
        [SerializeField]
        float jumpImpulseShort = 30.0f;
        [SerializeField]
        float maxRotationAngle = 50.0f;
        [SerializeField][Range(0.001f, 0.9f)]
        float lerpSpeed = 0.5f;
        [SerializeField]
        float timeToMoveOnHead = 1.0f;
        [SerializeField]
        float timeToReescale = 0.5f;
        [SerializeField]
        float slaveSize = 0.7f;

        SpriteRenderer body;
        
        bool isHead = false;

        Minion next;

        bool isWaiting = false;
        bool notifyJump;

        float angle;

        Animator animator;

        Queue<PositionAndAngle> pathPositions;

        Rigidbody2D rb2d;

        MiniClonesMovement miniClonesMovement;

        Color originalColor;
        bool visible = true;

        bool isLock = false;
        internal bool jump;
        internal bool jumpCancel;

        /// <summary>
        /// index picks the eye sprite, so spriteEyes needs at least as many entries as the chain
        /// has minions.
        /// </summary>
        void Init(Minion next, MiniClonesMovement miniClonesMovement, int index)
        {
            // The original color is stored before any blinking so that Visible can restore it.
            originalColor = GetComponent<SpriteRenderer>().color;

            body = GetComponent<SpriteRenderer>();

            this.miniClonesMovement = miniClonesMovement;

            rb2d = GetComponent<Rigidbody2D>();
            animator = GetComponent<Animator>();

            pathPositions = new Queue<PositionAndAngle>();

            for (int i = 0; i < spriteRenderEyes.Length; ++i)
            {
                spriteRenderEyes[i].sprite = spriteEyes[index];
            }
            
            this.next = next;
        }

        public void InitHead(Minion next, MiniClonesMovement miniClonesMovement, int index)
        {
            Init(next, miniClonesMovement, index);
            isHead = true;
        }

        public void InitFollower(Minion next, MiniClonesMovement miniClonesMovement, int index)
        {
            Init(next, miniClonesMovement, index);

            isHead = false;

            // Zero scale hides the follower until its Wait tween grows it.
            transform.localScale = Vector3.zero;

            // The predecessor keeps sending while this follower waits, so the queue fills; the
            // backlog it replays later sets how far behind it trails.
            isWaiting = true;
            GetComponent<CircleCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().isKinematic = true;
        }

        void SendPositionToNext(PositionAndAngle position)
        {
            if (next != null)
            {
                next.ReceivePosition(position);
            }
        }

        void ReceivePosition(PositionAndAngle position)
        {
            // The queue grows with no limit while this minion waits or is locked.
            pathPositions.Enqueue(position);
        }

        void Update()
        {
            // Only not waiting
            if (!isWaiting && Time.timeScale != 0)
            {
                // A locked follower takes the else branch, so it stops replaying its queue while
                // it is moved into place.
                if (!isHead && !isLock)
                {
                    if (pathPositions.Count > 0)
                    {
                        // One entry is taken per frame, so a follower runs behind its predecessor
                        // by as many frames as are queued.
                        PositionAndAngle pos = pathPositions.Dequeue();
                        transform.position = pos.position;
                        angle = pos.angle;
                        notifyJump = pos.jump;

                        if (notifyJump)
                        {
                            // The flutter animation plays on the frame where the head jumped on
                            // the path being retraced.
                            animator.SetBool("flutter", true);
                        }
                    }
                }
                else
                {
                    // Calculate angle and clamp
                    float angleToSet = Mathf.Atan2(rb2d.velocity.y, rb2d.velocity.x) * Mathf.Rad2Deg;
                    // Atan2 gives degrees here, so a straight-up velocity of 90 is clamped to 50
                    // with the default maxRotationAngle.
                    angleToSet = Mathf.Clamp(angleToSet, -maxRotationAngle, maxRotationAngle);

                    // Lerp to new angle
                    angle = Mathf.LerpAngle(transform.eulerAngles.z, angleToSet, lerpSpeed);
                }

                // The angle sent is the one applied just below, so followers copy the exact tilt.
                SendPositionToNext(new PositionAndAngle(transform.position, angle, notifyJump));
            }

            transform.eulerAngles = new Vector3(0, 0, angle);
            // Clearing after the send passes each jump down the chain only once; FixedUpdate sets
            // it and the next Update forwards it.
            notifyJump = false;
        }

        void FixedUpdate()
        {
            // Only the head uses physics; followers are placed from their queues.
            if (isHead)
            {
                if (!isLock)
                {
                    if (jump)
                    {
                        jump = false;
                        notifyJump = true;
                        animator.SetBool("flutter", true);

                        // Reset velocity
                        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                        // Zeroing the velocity first makes every jump the same height, however
                        // fast the head was falling.
                        GetComponent<Rigidbody2D>().AddForce(Vector2.up * jumpImpulse, ForceMode2D.Impulse);
                    }
                    
                    if(jumpCancel)
                    {
                        jumpCancel = false;
                        
                        // Jump impulse
                        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                        // If a tap and release land in one physics step, this runs second and
                        // leaves the short hop.
                        GetComponent<Rigidbody2D>().AddForce(Vector2.up * jumpImpulseShort, ForceMode2D.Impulse);
                    }
                }

                // Advance on x-axis
                Vector2 newVelocity = rb2d.velocity;
                // x velocity is overwritten every step, so collisions cannot change the head's
                // forward speed.
                newVelocity.x = miniClonesMovement.BaseSpeed;
                rb2d.velocity = newVelocity;
            }
        }

        public IEnumerator Wait(float lag)
        {
            yield return new WaitForSeconds(lag);

            Sequence seq = DOTween.Sequence();
            // The grow and hop run together for 0.4 s and the punch adds 0.16 s, so a follower
            // stays waiting for 0.56 s after its lag.
            seq.Append(transform.DOScale(slaveSize, 0.24f).SetEase(Ease.OutQuad));
            seq.Join(transform.DOJump(transform.position, 2.0f, 1, 0.4f));

            seq.Append(transform.DOPunchScale(new Vector2(0.5f, 0.5f), 0.16f, 5, 1.0f).SetEase(Ease.OutQuad));

            seq.OnComplete(() =>
            {
                // Only now does Update start replaying the backlog queued during the entry.
                isWaiting = false; 
            });
        }

        /// <summary>
        /// Runs when GoToPosition's move ends; physics and the collider turn on, then the scale
        /// pops to 1.5 and settles to 1.0 over timeToReescale (0.1 s and 0.4 s at 0.5).
        /// </summary>
        void Promote()
        {
            isHead = true;
            isLock = false;

            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<CircleCollider2D>().enabled = true;

            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOScale(1.5f, timeToReescale * 0.2f).SetEase(Ease.OutQuad));
            seq.Append(transform.DOScale(1.0f, timeToReescale * 0.8f).SetEase(Ease.OutBounce));
        }

        public void EndAnimation()
        {
            animator.SetBool("flutter", false);
            animator.Rebind();
        }

        public void GoToPosition(Vector3 target)
        {
            // isLock stops queue replay and jump handling until Promote clears it.
            isLock = true;
            // x is pushed ahead by the distance the chain moves during the tween, so at BaseSpeed
            // 10 and 1 s the target lies 10 units further on.
            Vector3 pos = new Vector3(target.x + miniClonesMovement.BaseSpeed * timeToMoveOnHead, target.y, target.z);
            transform.DOMove(pos, timeToMoveOnHead).OnComplete(Promote).SetEase(Ease.InCubic);
        }

        /// <summary>
        /// false tints body and wings red; true sets all three back to the body's original color.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set 
            { 
                visible = value;

                if (visible)
                {
                    body.color = originalColor;
                    wingLeft.color = originalColor;
                    wingRight.color = originalColor;
                }
                else
                {
                    body.color = new Color(160.0f / 255.0f, 0.0f, 0.0f, 1.0f);
                    wingLeft.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                    wingRight.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                }
            }
        }  
    }
}
