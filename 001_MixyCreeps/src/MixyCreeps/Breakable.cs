/*
 * Contract for objects that react to a break at a 2D contact point.
 */
using UnityEngine;

namespace MixyCreeps
{
    public interface Breakable
    {
        void Break(Vector2 contact);
    }
}
