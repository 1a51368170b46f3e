/*
 * Exposes the position computed by the WayPointPosition component on the same object, fetched in
 * Awake, so Position is usable only after Awake.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class WayPoint : MonoBehaviour
    {
        WayPointPosition wayPointPosition;

        public Vector3 Position
        {
            get { return wayPointPosition.Position; }
        }

        private void Awake()
        {
            wayPointPosition = GetComponent<WayPointPosition>();
        }
    }
}
