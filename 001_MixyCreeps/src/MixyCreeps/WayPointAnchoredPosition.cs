/*
 * Gives a waypoint position as the sum of anchoredPositions from this RectTransform up to, but not
 * including, relativeParent.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class WayPointAnchoredPosition: WayPointPosition
    {
        [SerializeField]
        private RectTransform relativeParent;

        private RectTransform rectTransform;

        public RectTransform RelativeParent { set { relativeParent = value; } }

        /// <summary>
        /// Fetched lazily so Position works even before Awake.
        /// </summary>
        private RectTransform getRectTransform()
        {
            if(rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }

            return rectTransform;
        }

        public override Vector3 Position
        {
            get
            {
                return iterateParent(getRectTransform());
            }
        }

        /// <summary>
        /// Every ancestor below relativeParent must be a RectTransform for the cast. Example: this
        /// at (10, 5) inside a parent at (100, 0) whose parent is relativeParent gives (110, 5),
        /// with z as 0.
        /// </summary>
        private Vector2 iterateParent(RectTransform currentTransform)
        {
            RectTransform parent = (RectTransform)currentTransform.parent;
            if(parent == relativeParent)
            {
                return currentTransform.anchoredPosition;
            }

            return currentTransform.anchoredPosition + iterateParent(parent);
        }
    }

}
