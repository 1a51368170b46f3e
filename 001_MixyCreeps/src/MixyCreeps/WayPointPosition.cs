/*
 * Abstract source of a waypoint's position, read by WayPoint.
 */
using UnityEngine;

namespace MixyCreeps
{
    public abstract class WayPointPosition : MonoBehaviour
    {
        public abstract Vector3 Position { get; }
    }
}
