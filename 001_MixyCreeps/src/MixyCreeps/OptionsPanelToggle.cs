/*
 * Slides a panel down by distance to show it and back to its start to hide it, and turns the
 * pressed control 180 degrees to match.
 */
using UnityEngine;
using DG.Tweening;

namespace MixyCreeps
{
    public class OptionsPanelToggle : MonoBehaviour
    {
        RectTransform rectTransform;
        Vector3 startPosition;
        public float distance = 200;
        public float time = .5f;
        public bool hidden = true;

        void Start()
        {
            rectTransform = GetComponent<RectTransform>();
            startPosition = rectTransform.anchoredPosition;
        }

        public void Toggle(RectTransform sender)
        {
            if (hidden)
            {
                // SetUpdate(true) runs the tweens on unscaled time, so the panel still moves while
                // timeScale is 0.
                sender.DORotate(Vector3.forward * 180, time, RotateMode.Fast).SetUpdate(true);
                Show();
            }
            else
            {
                sender.DORotate(Vector3.forward * 0, time, RotateMode.Fast).SetUpdate(true);
                Hide();
            }
        }

        public void Show()
        {
            hidden = false;
            // With a start Y of 0 and a distance of 200, the shown panel sits at Y = -200.
            rectTransform.DOAnchorPosY(startPosition.y - distance, time).SetUpdate(true);
        }

        public void Hide()
        {
            hidden = true;
            rectTransform.DOAnchorPosY(startPosition.y, time).SetUpdate(true);
        }
    }
}
