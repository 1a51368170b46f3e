/*
 * A pair of whole-number coordinates, used for grid positions and chunk sizes in cells.
 */
using System;

namespace MixyCreeps
{
    [Serializable]
    public struct DiscreteVector2
    {
        public int x;
        public int y;

        public DiscreteVector2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
