/*
 * Card slot exposing its pipe image, with an indicator that is opaque only while this slot is
 * empty and some card is being dragged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class InputSlot : CardSlot
    {
        [SerializeField]
        private Image pipeBody;
        public Image PipeBody
        {
            get { return pipeBody; }
        }

        [SerializeField]
        private Image indicator;

        protected override void Awake()
        {
            base.Awake();
        }

        void Update()
        {
            if ((Card == null) && (ParentCard.Dragged != null))
            {
                // Only alpha changes, so the indicator keeps its tint.
                Color c = indicator.color;
                c.a = 1;
                indicator.color = c;
            }
            else
            {
                Color c = indicator.color;
                c.a = 0;
                indicator.color = c;
            }
        }
    }
}
