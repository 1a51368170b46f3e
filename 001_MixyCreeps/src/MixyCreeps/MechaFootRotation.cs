/*
 * Steers a foot with a TargetJoint2D from touch input. While a touch is held, any running snap
 * tween is completed. The foot then turns toward TargetRotation, or slowly toward the touch point
 * if no target rotation is set. Once the touch ends, a single DOTween sequence snaps the joint
 * target to TargetPosition and the rotation to TargetRotation over snapDuration. A step effect
 * fires when that sequence finishes, and only a sequence with a TargetPosition carries that
 * callback. The stored tween is cleared only when a touch is held, so the snap is built once per
 * release.
 */
using DG.Tweening;
using WelleVel;
using Altator.MessageSystem;
using System.Linq;
using UnityEngine;

namespace MixyCreeps
{
    [RequireComponent(typeof(TargetJoint2D))]
    public class MechaFootRotation : MonoBehaviour
    {
        public TouchScript.TouchPoint TouchPoint { get; set; }
        public Vector3? TargetPosition { get; set; }
        public Quaternion? TargetRotation { get; set; }

        private TargetJoint2D targetJoint;

        private Sequence tween;

        [SerializeField] private float snapDuration = 0.2f;
        [SerializeField] private Ease snapEasing = Ease.InExpo;
        private bool isFirstTouched;

        void Awake()
        {
            targetJoint = GetComponent<TargetJoint2D>();
        }

        void Update()
        {
            if (TouchPoint != null)
            {
                if (tween != null)
                {
                    // Completing jumps the snap to its end state and runs its OnComplete, so a new
                    // touch still plays the step effect.
                    tween.Complete();
                    tween = null;
                }
                if (TargetRotation != null)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, TargetRotation.Value, Time.deltaTime * 10);
                }
                else
                {
                    float l_angle = ((Vector2)Camera.main.ScreenToWorldPoint(TouchPoint.Position) - (Vector2)transform.position).Angle();
                    // The +90 offset points the foot's up axis at the touch; the factor 1 makes
                    // this turn much slower than the factor 10 used for a set target rotation.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, l_angle + 90), Time.deltaTime * 1);
                }
            }
            else
            {
                if (tween == null)
                {
                    isFirstTouched = true;
                    tween = DOTween.Sequence();
                    if (TargetPosition != null)
                    {
                        // Join returns the sequence, so OnComplete here is attached to the whole
                        // sequence and fires when all joined tweens finish.
                        tween.Join(DOTween.To(() => targetJoint.target, x => targetJoint.target = x, (Vector2)TargetPosition.Value, this.snapDuration)
                            .SetEase(this.snapEasing))
                            .OnComplete(() => QuickFX());
                    }
                    if (TargetRotation != null)
                        tween.Join(transform.DORotateQuaternion(TargetRotation.Value, this.snapDuration).SetEase(this.snapEasing));
                }
            }
        }

        void QuickFX()
        {
            if (isFirstTouched)
                EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.MECHA_STEP);
                
        }

    }
}
