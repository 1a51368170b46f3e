/*
 * Breaks any Breakable found on a collider the laser's trigger enters, or on that collider's
 * parents. The break uses the impact position last given to SetImpactPosition, which is the
 * default zero vector if it was never set.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class LizardLaser : MonoBehaviour
    {
        private Vector2 impactPosition;
        private void OnTriggerEnter2D(Collider2D collider)
        {
            Breakable breakable = collider.GetComponentInParent<Breakable>();
            if(breakable != null)
            {
                breakable.Break(impactPosition);
            }
        }

        public void SetImpactPosition(Vector2 position)
        {
            impactPosition = position;
        }
    }
}
