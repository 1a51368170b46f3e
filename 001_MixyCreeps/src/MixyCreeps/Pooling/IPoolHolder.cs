/*
 * Holds pools of Item subtypes: initialize and reset the pools, and obtain or free items by type.
 */
using Pooling;
using UnityEngine;


namespace MixyCreeps.Pooling
{
    public interface IPoolHolder 
    {	
        void InitializePools ();
        void ResetPools ();
        T Obtain<T>() where T : Item;
        void Free<T> ( T item ) where T : Item;
    }
}
