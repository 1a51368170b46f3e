/*
 * Steers the cat through a TargetJoint2D. Every physics step moves the joint target forward along
 * x at BaseSpeed. While a touch is tracked, the target's y jumps to the finger's world height, and
 * the joint pulls the body after it.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class PizzaCatMovement : CreatureMovement
    {
        [Header("Internal References")]
        [SerializeField]
        private TargetJoint2D targetJoint;

        private TouchTracking touchTracking;

        //--------------------------------------------------------------------------------------------------------------
        private void Awake()
        {
            touchTracking = GetComponent<TouchTracking>();
        }

        //--------------------------------------------------------------------------------------------------------------
        void FixedUpdate()
        {
            Vector2 targetPos = targetJoint.target;
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so x advances by
            // BaseSpeed per second.
            targetPos.x += BaseSpeed * Time.deltaTime;

            if (touchTracking.currentTouch != null)
            {
                Vector2 pos = touchTracking.currentTouch.touchPoint.Position;
                targetPos.y = Camera.main.ScreenToWorldPoint(pos).y;
            }
            targetJoint.target = targetPos;
        }
    }
}
