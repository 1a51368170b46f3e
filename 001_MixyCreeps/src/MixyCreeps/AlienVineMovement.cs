/*
 * Moves the creature in two stages from a tap. First the flower is tweened to a ground point found
 * by raycasting from it toward the touch. The body follows only if that point passed the checks
 * and is on screen, and the flower is then regrown on the body at the new surface orientation; in
 * every other case the flower tweens back. The ready flag blocks new taps until
 * EndTeletransportation runs at the end of either path, and the nullable target is shared by all
 * the tween callbacks. LateUpdate stretches the tentacle from its pivot to the flower each frame
 * and kills the creature once the body leaves the screen.
 */
using System;
using DG.Tweening;
using Altator.MessageSystem;
using UnityEngine;

namespace MixyCreeps
{
    public class AlienVineMovement : CreatureMovement
    {
        /// <summary>
        /// Result of the ground raycast; validPosition is false when the ray missed, the touch was
        /// too close, or the touch was level with or straight above or below the flower.
        /// </summary>
        private struct Target
        {
            public Vector2 position;
            public Vector2 normal;
            public bool validPosition;
        }
        
        [Header("Internal References")]
        [SerializeField] private Transform tentaclePivot;
        [SerializeField] private Transform flower;
        [SerializeField] private Transform head;
        [SerializeField] private Transform body;
        
        [SerializeField] private SpriteRenderer spriteStem;
        
        [SerializeField] private Animator flowerAnimator;
        private ParticleSystem leaves;

        private TouchTapping touchTapping;
        
        /// <summary>
        /// Distance from head to flower, measured in Awake; FindTarget rejects taps that are not
        /// farther from the flower than this.
        /// </summary>
        private float minDistanceTransport;
        
        [Header("GameDesign")]
        [SerializeField] private float maxRayDistance = 1000;
        [SerializeField] private float flowerTimeToTranslation = .75f;
        [SerializeField] private float bodyTimeToTranslation = .75f;
        [SerializeField] private float flowerTimeToreposition = .2f;
        [SerializeField] private float flowerTimeToRescale = .2f;
        [SerializeField] private float headPunchScale = .4f;
        [SerializeField] private int headPunchVibration = 5;
        [Range(0,1)][SerializeField] private float headPunchElasticity = 1;
        
        /// <summary>
        /// True while no transport is running; it is cleared on a tap and set again only in
        /// EndTeletransportation, so taps during a transport are ignored.
        /// </summary>
        private bool ready;
        /// <summary>
        /// Null until the first tap and never reset afterwards, so LateUpdate keeps the tentacle
        /// active from then on.
        /// </summary>
        private Target? target;
        /// <summary>
        /// Vertical distance from body to flower at startup; RestoreFlowerPosition reuses it as the
        /// flower's offset along the body's rotated up axis.
        /// </summary>
        private float flowerOffsetY;
        /// <summary>
        /// Surface angle snapped to a multiple of 90 degrees; it is set once per transport and read
        /// by the body rotation and by RestoreFlowerPosition.
        /// </summary>
        private float targetAngle;
        
        /// <summary>
        /// Multiplier from tentacle length to the pivot's y scale in LateUpdate.
        /// </summary>
        private float tentacleScale = .55f;

        private void Awake()
        {
            touchTapping = GetComponent<TouchTapping>();
            
            var cameraRect = Camera.main.WorldSpaceCameraRect();
            maxRayDistance = Vector2.Distance(cameraRect.min, cameraRect.max);

            flowerOffsetY = flower.position.y - body.position.y;
            
            minDistanceTransport = Math.Abs(Vector3.Distance(head.transform.position, flower.position));

            ready = true;
            
            leaves = flower.GetComponentInChildren<ParticleSystem>();
            // Leaves play only during a transport, so they start stopped.
            leaves.Stop();
        }

        private Target FindTarget(Vector2 touchPoint)
        {
            var direction = touchPoint - (Vector2)flower.transform.position;
                
            var colliderHit2D = Physics2D.Raycast(flower.transform.position, direction, maxRayDistance, Layers.GROUND.Mask);

            var distance = Math.Abs(Vector3.Distance(flower.transform.position, touchPoint));

            // Example: with the flower at (0,0), a tap at (0,5) is rejected because its x matches
            // the flower's, even if ground lies above.
            if (distance > minDistanceTransport && Mathf.Approximately(touchPoint.x, flower.transform.position.x) == false &&
                Mathf.Approximately(touchPoint.y, flower.transform.position.y) == false && 
                colliderHit2D)
            {
                Debug.DrawRay(flower.transform.position, direction, Color.blue, 1.0f);
                
                var position = colliderHit2D.point;
                // Keeps the landing point between the ground and ceiling heights.
                position.y = Mathf.Clamp(colliderHit2D.point.y, Global.GroundY, Global.CeilY);
                
                var target = new Target
                {
                    position = position,
                    normal = colliderHit2D.normal,
                    validPosition = true
                };

                return target;
            }

            Debug.DrawRay(flower.transform.position, direction, Color.red, 1.0f);
            
            // When the ray missed, colliderHit2D is the default struct, so position and normal are
            // zero; the caller then replaces the position with the touch point.
            var errorTarget = new Target
            {
                position = colliderHit2D.point,
                normal = colliderHit2D.normal,
                validPosition = false
            };
            
            return errorTarget;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            touchTapping.OnBegan += TouchTapping_OnBegan;
        }

        protected override void OnDisable()
        {
            touchTapping.OnBegan -= TouchTapping_OnBegan;
            
            base.OnDisable();
        }

        private void TouchTapping_OnBegan(Vector2 obj)
        {
            if (ready == false)
            {
                return;
            }

            ready = false;

            // The touch is converted to world space; FindTarget takes only its x and y.
            target = FindTarget(Camera.main.ScreenToWorldPoint(obj));

            if (target.Value.validPosition == false)
            {
                // An invalid target is still flown to, at the touch point itself, so the flower
                // reaches out before CheckValidTarget sends it back; its normal stays zero.
                target = new Target()
                {
                    position = Camera.main.ScreenToWorldPoint(obj),
                    validPosition = false
                };
            }

            leaves.Play();
            
            // The tentacle sprite replaces the stem sprite for the length of the transport;
            // EndTeletransportation swaps them back.
            tentaclePivot.GetComponentInChildren<SpriteRenderer>().enabled = true;
            spriteStem.enabled = false;

            MoveFlowerToTarget();
        }

        private void MoveFlowerToTarget()
        {
            flowerAnimator.SetBool("isTransporting", true);
            
            // Snapping divides by 90, rounds and multiplies back, so a raw value of 35 becomes 0
            // and a raw value of 50 becomes 90.
            targetAngle = target.Value.normal.Angle(true) - 90;
            targetAngle = Mathf.Round(targetAngle / 90) * 90;
            
            // Captured before the tweens start so CheckValidTarget can send the flower back to
            // where it began.
            Vector2 rollbackPosition = flower.transform.position;
            float rollbackAngle = flower.eulerAngles.z;

            // Only the move tween carries the completion callback; the rotation runs for three
            // quarters of the same time and the head punch for the full time.
            flower.DOMove(new Vector3(target.Value.position.x, target.Value.position.y, flower.position.z), flowerTimeToTranslation)
                .SetEase(Ease.OutExpo)
                .OnComplete(() => CheckValidTarget(rollbackPosition, rollbackAngle));
            
            flower.DORotate(new Vector3(0,0,targetAngle), flowerTimeToTranslation * 0.75f).SetEase(Ease.OutExpo);

            head.DOPunchScale(new Vector3(headPunchScale / 2, headPunchScale, 1), flowerTimeToTranslation,
                headPunchVibration, headPunchElasticity).SetEase(Ease.InQuad);
        }

        private void CheckValidTarget(Vector2 rollBackPosition, float rollbackAngle)
        {
            // Any other case, including an on-screen point that failed FindTarget, sends the
            // flower back.
            if (IsInScreen(target.Value.position) && target.Value.validPosition)
            {
                MoveBodyToTarget();
            }
            else
            {
                // When the move back completes, the transport ends and the leaves stop; the
                // rotation below returns the flower to its saved angle.
                flower.DOMove(new Vector3(rollBackPosition.x, rollBackPosition.y, flower.position.z), flowerTimeToTranslation)
                    .SetEase(Ease.OutExpo)
                    .OnComplete(RestoreFlowerPosition)
                    .OnComplete(() =>
                    {
                        EndTeletransportation(() =>
                        {
                            leaves.Stop();
                        });
                    });
            
                flower.DORotate(new Vector3(0,0,rollbackAngle), flowerTimeToTranslation * 0.75f).SetEase(Ease.OutExpo);
            }
        }

        private void MoveBodyToTarget()
        {
            body.DOMove((new Vector2(target.Value.position.x, target.Value.position.y)), bodyTimeToTranslation)
                .SetEase(Ease.OutExpo)
                .OnComplete(RestoreFlowerPosition);
            
            body.DORotate(new Vector3(0,0,targetAngle), bodyTimeToTranslation * 0.75f).SetEase(Ease.OutExpo);

            // The flower shrinks to nothing while the body travels; RestoreFlowerPosition regrows
            // it.
            flower.DOScale(new Vector3(0,0,0), bodyTimeToTranslation).SetEase(Ease.OutBack);

            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.VINE_WHIP);
        }
        
        private void RestoreFlowerPosition()
        {
            // Forces zero scale so the flower stays hidden while it is moved into place, whatever
            // scale the shrink tween reached.
            flower.transform.localScale = Vector3.zero;

            var angle = targetAngle;
            // Negated because a positive z rotation turns the up axis toward -x. With targetAngle
            // 90, localAngle is -90, so sin gives -1 and cos gives 0 and the flower moves by
            // (-flowerOffsetY, 0); with targetAngle 0 it moves by (0, flowerOffsetY).
            var localAngle = -(int)targetAngle;

            var increasingX = Mathf.RoundToInt(Mathf.Sin(localAngle * Mathf.Deg2Rad)) * flowerOffsetY;
            var increasingY = Mathf.RoundToInt(Mathf.Cos(localAngle * Mathf.Deg2Rad)) * flowerOffsetY;
            
            // The offset is added to the flower's current position, not taken from the body's.
            flower.DOMove(new Vector3(flower.position.x + increasingX, flower.position.y + increasingY, flower.position.z), 
                flowerTimeToreposition);

            flower.DORotate(new Vector3(0, 0, angle), flowerTimeToreposition)
                .SetEase(Ease.OutExpo)
                .OnComplete(() =>
                {
                    // The flower regrows only after the rotation finishes, and the transport ends,
                    // letting taps through again, only when the scale tween completes.
                    flower.DOScale(Vector3.one, flowerTimeToRescale)
                        .SetEase(Ease.OutBack)
                        .OnComplete(() =>
                        {
                            EndTeletransportation(() =>
                            {
                                leaves.Stop();
                            });
                        });
                });
        }
        
        private void EndTeletransportation(Action callback)
        {
            // includeInactive is passed so the sprite is found even when the tentacle object is
            // inactive.
            tentaclePivot.GetComponentInChildren<SpriteRenderer>(true).enabled = false;
            flowerAnimator.SetBool("isTransporting", false);
            spriteStem.enabled = true;
            
            ready = true;
            
            // Runs after ready is set, so the callback sees the transport as finished.
            callback?.Invoke();
        }

        private void LateUpdate()
        {
            if (target != null)
            {
                tentaclePivot.gameObject.SetActive(true);
                // The 1.5 factor and tentacleScale combine to 0.825 per world unit: a flower 2
                // units from the pivot gives a y scale of 1.65.
                var delta = ((Vector2)flower.position - (Vector2)tentaclePivot.position) * 1.5f;

                // Subtracting 90 points the pivot's local up axis, not its x axis, at the flower.
                tentaclePivot.rotation = Quaternion.Euler(0, 0, delta.Angle(true) - 90);

                var scale = tentaclePivot.localScale;
                scale.y = (delta.magnitude * tentacleScale);
                tentaclePivot.localScale = scale;
            }

            // Checked every frame, even when no transport is running.
            if (IsInScreen(body.position) == false)
            {
                Die(new CauseOfEndLevel(CauseType.Other));
            }
        }
    }
}
