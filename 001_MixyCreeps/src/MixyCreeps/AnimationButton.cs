/*
 * Base for buttons that animate their scale. Awake keeps the Button's configured click handlers in
 * buttonEvents and gives the Button an empty event, so those handlers run only when a subclass
 * invokes them after its animation. Restore tweens back to the scale captured in Awake and clears
 * clicked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MixyCreeps
{
    [RequireComponent(typeof(Button))]
    public class AnimationButton : MonoBehaviour
    {
        protected Vector3 _originalScale;
        public Vector3 originalScale => _originalScale;

        protected Tween tween;
        protected bool clicked;

        protected Button button;
        protected Button.ButtonClickedEvent buttonEvents;

        protected virtual void Awake()
        {
            _originalScale = transform.localScale;
            button = GetComponent<Button>();
            buttonEvents = button.onClick;
            button.onClick = new Button.ButtonClickedEvent();
        }



        public void Restore()
        {
            tween = transform.DOScale(originalScale, .1f);
            clicked = false;
        }
    }
}
