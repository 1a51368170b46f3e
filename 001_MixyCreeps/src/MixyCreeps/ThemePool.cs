/*
 * Base for pools whose objects belong to a Theme. It stores the theme for subclasses and, in the
 * second constructor, passes a capacity to Pool.
 */
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
    public abstract class ThemePool<T> : Pool<T>
        where T : Poolable
    {
        protected Theme theme;

        public ThemePool(Theme theme)
        {
            this.theme = theme;
        }
        public ThemePool(Theme theme, int capacity) : base(capacity)
        {
            this.theme = theme;
        }
    }
}
