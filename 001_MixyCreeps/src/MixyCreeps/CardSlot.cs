/*
 * Base for UI slots that each hold one ParentCard: SetCard keeps the card and slot pointing at
 * each other, reparents the card under the content transform and tweens it into place. Init
 * supplies the MixingManager, and Awake caches the RectTransform used by Position and GetRect.
 */
using UnityEngine;

namespace MixyCreeps
{
    public abstract class CardSlot : MonoBehaviour
    {
        [SerializeField]
        private RectTransform content;

        [SerializeField]
        private ParentCard card;
        public ParentCard Card
        {
            get { return card; }
            protected set { card = value; }
        }

        protected RectTransform cachedTransform;
        protected MixingManager mixingManager;

        public Vector2 Position
        {
            get
            {
                return cachedTransform.position;
            }
        }

        protected virtual void Awake()
        {
            cachedTransform = GetComponent<RectTransform>();
        }

        public void Init(MixingManager mixingManager)
        {
            this.mixingManager = mixingManager;
        }

        public virtual void SetCard(ParentCard card)
        {
            // Only unlink the old card if it still points back here, so a card already moved to
            // another slot keeps that link.
            if (Card != null && Card.Slot == this)
            {
                Card.Slot = null;
            }

            if (card == null)
            {
                Card = null;
            }
            else
            {
                if (card.Slot != null)
                {
                    // Empties the card's previous slot so it no longer holds a card that now lives
                    // here.
                    card.Slot.Clear();
                }

                Card = card;
                Card.Slot = this;

                Card.transform.SetParent(content);
                Card.TweenMove(Vector3.zero);
                // Scale is reset to one before tweening to 1.5 so every placement grows from the
                // same size.
                Card.transform.localScale = Vector3.one;
                Card.TweenScale(1.5f);
            }
        }

        public virtual bool IsValid()
        {
            return true;
        }

        public void Clear()
        {
            Card = null;
        }

        //Has to be an extension method
        //http://answers.unity3d.com/questions/263284/how-do-i-get-the-bounds-of-a-recttransform-having.html
        public Rect GetRect()
        {
            return cachedTransform.GetWorldSpaceRect();
        }
    }
}
