/*
 * Animates a popup with DOTween. ShowPanel starts from zero scale and a clear background, then
 * grows the panel with an overshoot and fades the background to 70% over 0.25 s. ClosePannel plays
 * the reverse, then deactivates the object and runs the callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class DialogAnimation : MonoBehaviour
    {
        [SerializeField] private Transform panel;
        [SerializeField] private Image backgroundImage;

        public void ShowPanel()
        {
            // Starting values are forced each time, so reopening after a close, or mid-tween,
            // always animates from empty.
            panel.localScale = Vector3.zero;
            Color imageAlpha = backgroundImage.color;
            imageAlpha.a = 0;
            backgroundImage.color = imageAlpha;

            panel.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            backgroundImage.DOFade(0.7f, 0.25f).SetEase(Ease.Linear);
        }

        /// <summary>
        /// The callback runs only after the 0.25 s fade ends and after the object is deactivated; a
        /// null callback throws at that point.
        /// </summary>
        public void ClosePannel(System.Action callback)
        {
            panel.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InBack);
            backgroundImage.DOFade(0, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                gameObject.SetActive(false);
                callback();
            });
        }
    }
}
