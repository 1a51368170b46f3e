/*
 * Tests Pool through a subclass that counts its NewObject calls. A freed object comes back from
 * the next Obtain, and objects freed beyond the pool's max are not kept. Clear empties the free
 * stack and calls Erase on each object it held.
 */
using Pooling;
using Xunit;

[Collection(GameState.Name)]
public class PoolTests
{
    private class Thing : Poolable
    {
        public bool Erased;
        public void OnObtain() { }
        public void OnFree() { }
        public void Erase() { Erased = true; }
    }

    private class ThingPool : Pool<Thing>
    {
        public int Created;
        public ThingPool(int max) : base(4, max) { }
        protected override Thing NewObject() { Created++; return new Thing(); }
    }

    [Fact]
    public void ObtainReusesFreedObjects()
    {
        var pool = new ThingPool(int.MaxValue);
        var first = pool.Obtain();
        pool.Free(first);
        Assert.Same(first, pool.Obtain());
        // The free stack is empty again, so this Obtain creates a second object.
        Assert.NotSame(first, pool.Obtain());
        Assert.Equal(2, pool.Created);
    }

    [Fact]
    public void MaxCapsTheFreeStackAndClearErasesIt()
    {
        var pool = new ThingPool(2);
        Thing a = pool.Obtain(), b = pool.Obtain(), c = pool.Obtain();
        pool.Free(a);
        pool.Free(b);
        pool.Free(c);
        // With max 2 only a and b are kept; c is never stored, which is why Clear does not erase
        // it.
        Assert.Equal(2, pool.Count);

        pool.Clear();
        Assert.Equal(0, pool.Count);
        Assert.True(a.Erased && b.Erased);
        Assert.False(c.Erased);
    }
}
