/*
 * Unlike the base Awake, leaves the Button's own onClick in place and gives the animation an empty
 * event to invoke.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class PlayButtonAnimation : StandardButtonAnimation
    {
        protected override void Awake()
        {
            _originalScale = transform.localScale;
            buttonEvents = new Button.ButtonClickedEvent();
            button = GetComponent<Button>();
        }
    }
}
