/*
 * Press feedback for a button: pointer down grows it to scaleOnDown times its original scale,
 * leaving before a click shrinks it back, and a click plays a springy return to the original scale
 * and only then invokes the handlers AnimationButton took from the Button. Every tween uses
 * unscaled time through SetUpdate(true), so it also runs while Time.timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class StandardButtonAnimation : AnimationButton, IPointerDownHandler, IPointerClickHandler, IPointerExitHandler
    {
        [SerializeField][Header("OnDown")]
        float scaleOnDown = 1.2f;
        [SerializeField]
        float timeOnDown = .05f;


        [SerializeField][Header("OnUp")]
        float timeOnUp = .1f;
        [SerializeField][Header("OnCancel")]
        float timeOnCancel = .05f;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!button.interactable)
                return;
            tween = transform.DOScale(originalScale * scaleOnDown, timeOnDown).SetUpdate(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!button.interactable)
                return;

            // After a click, leaving during the release animation must not start the cancel tween;
            // OnPress clears the flag.
            if (clicked)
                return;

            if (tween != null && tween.IsPlaying())
                tween.Kill();

            tween = transform.DOScale(originalScale, timeOnCancel).SetEase(Ease.InBack).SetUpdate(true);
        }

        void OnPress(PointerEventData eventData)
        {
            clicked = false;
            buttonEvents.Invoke();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!button.interactable)
                return;

            if (tween != null && tween.IsPlaying())
                tween.Kill();
            var s = DOTween.Sequence();

            
            s.SetUpdate(true);
            s.Append(tween = transform.DOScale(originalScale, timeOnUp).SetEase(Ease.InBack));
            // Set on the scale tween itself, making the InBack pull much stronger than its
            // default.
            tween.easeOvershootOrAmplitude = 10;
            s.OnComplete(() => OnPress(eventData));
            s.Play();

            clicked = true;
        }

    }
}
