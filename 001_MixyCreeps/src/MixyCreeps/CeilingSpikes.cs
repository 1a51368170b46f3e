/*
 * Spikes hanging from the ceiling, the twin of GroundSpikes: made from one of the theme's
 * CeilingSpikes prefabs and freed back to the theme's CeilingSpikes pool.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CeilingSpikes : Spikes
    {
        public class Pool : ThemePool<CeilingSpikes>
        {
            public Pool(Theme theme, int capacity) : base(theme, capacity)
            {
            }

            protected override CeilingSpikes NewObject()
            {
                return Instantiate(theme.CeilingSpikes.Random());
            }
        }

        public override void Destroy()
        {
            theme.Free(this);
        }
    }
}
