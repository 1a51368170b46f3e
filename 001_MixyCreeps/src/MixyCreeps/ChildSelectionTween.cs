/*
 * Bounces a card's thumbnail up by distance and back down when the ChildSelectionManager on the
 * same object fires OnCardSelected, subscribing only while enabled.
 */
using UnityEngine;
using DG.Tweening;

namespace MixyCreeps
{
    /// <summary>
    /// Animates the card selected for a few seconds in the selection screen
    /// </summary>
    public class ChildSelectionTween : MonoBehaviour
    {
        Sequence sequence;
        ChildSelectionManager childSelect;

        [SerializeField]
        [Header("Creature tween")]
        private float distance = 25;

        [SerializeField]
        private float durationToUp = .25f;
        [SerializeField]
        private float durationToDown = .5f;

        private void Awake()
        {
            childSelect = GetComponent<ChildSelectionManager>();
        }

        void OnEnable()
        {
            childSelect.OnCardSelected += RunTween;
        }

        void OnDisable()
        {
            childSelect.OnCardSelected -= RunTween;
        }

        void RunTween(CreatureCard creatureCard)
        {
            Transform t = creatureCard.Thumbnail;

            // A running bounce is completed and killed first so the new one starts from the
            // resting position instead of mid-air.
            if (sequence != null)
            {
                sequence.Complete();
                sequence.Kill();
            }

            sequence = DOTween.Sequence();

            sequence.Append(t.DOLocalMoveY(t.localPosition.y + distance, durationToUp).SetEase(Ease.OutQuad));
            // Both targets are computed now from the current Y, so the second step returns the
            // thumbnail to its starting height.
            sequence.Append(t.DOLocalMoveY(t.localPosition.y + 0, durationToDown).SetEase(Ease.OutBounce));

        }
    }
}
