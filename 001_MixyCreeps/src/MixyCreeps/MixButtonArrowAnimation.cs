/*
 * Awake caches the RectTransform that Start reads, so the tweens rely on Awake running first;
 * every loop uses time as the length of each leg.
 */
using DG.Tweening;
using UnityEngine;

namespace MixyCreeps
{
    public class MixButtonArrowAnimation : MonoBehaviour
    {
        public Ease ease;
        public bool isRightArrow = false;
        public GameObject textObject;

        private Vector3 startPosition;

        private RectTransform rectTransform;

        public float amount = 10;
        public float time = 1;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        private void Start()
        {
            startPosition = rectTransform.anchoredPosition;
            // With amount 10, a left arrow moves from x to x minus 10 and back, each leg taking
            // time seconds.
            rectTransform.DOAnchorPosX(startPosition.x + (isRightArrow ? amount : -amount), time).SetLoops(-1, LoopType.Yoyo).SetEase(ease);
            rectTransform.DOScaleY(1.5f, time).SetLoops(-1, LoopType.Yoyo).SetEase(ease);

            if (textObject != null)
            {
                // The delay applies once, before the first loop.
                textObject.transform.DOScale(1.1f * Vector3.one, time).SetEase(Ease.InQuad).SetLoops(-1, LoopType.Yoyo).SetDelay(time);
            }
        }
    }
}
