/*
 * Untyped object pool contract: obtain and free objects, clear the pool, and buffer.
 */
using UnityEngine;

namespace Pooling
{
    public interface IPool
    {
        void Clear();
        object ObtainObject();
        void FreeObject(object @object);
        void Buffer();
    }
}
