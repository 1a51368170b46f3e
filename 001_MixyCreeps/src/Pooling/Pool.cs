/*
 * Generic object pool that keeps free objects on a stack, so the most recently freed object is
 * handed out first. Subclasses create objects through NewObject; Obtain reuses or creates one and
 * calls its OnObtain, and Free stores it while fewer than Max are held and calls its OnFree either
 * way. Objects beyond Max are simply not kept.
 */
using System;
using System.Collections.Generic;

namespace Pooling
{
    public abstract class Pool<T> : IPool where T : Poolable
    {
        /** The maximum number of free objects to store in this pool. */
        public readonly int Max;

        /// <summary>
        /// Used both as the stack's starting capacity and as the count that Buffer prefills.
        /// </summary>
        private int initialCapacity;

        /** The highest number of objects that are free in this pool. */
        public int Peak { get; private set; }

        private readonly Stack<T> freeObjects;

        /// <summary>
        /// Defaults to 16 prefilled on Buffer and effectively no cap.
        /// </summary>
        public Pool() : this(16, int.MaxValue) { }

        public Pool(int initialCapacity) : this(initialCapacity, int.MaxValue) { }

        public Pool(int initialCapacity, int max) {
            this.initialCapacity = initialCapacity;
            freeObjects = new Stack<T>(initialCapacity);
            Max = max;
        }

        public int Count {
            get {
                return freeObjects.Count;
            }
        }

        protected abstract T NewObject();

        /// <summary>
        /// Prefilling goes through Free, so each new object also gets OnFree.
        /// </summary>
        public void Buffer() {
            for (int i = 0; i < initialCapacity; i++) {
                Free(NewObject());
            }
        }

        public T Obtain() {
            T @object;
            if (freeObjects.Count == 0) {
                @object = NewObject();
            } else {
                @object = freeObjects.Pop();
            }
            OnObtain(@object);
            return @object;
        }

        public void Free(T @object) {
            // Duplicates are not detected: freeing the same object twice stores it twice.
            if (@object == null) throw new ArgumentException("@object cannot be null");
            if (freeObjects.Count < Max) {
                freeObjects.Push(@object);
                Peak = Math.Max(Peak, freeObjects.Count);
            }
            OnFree(@object);
        }

        protected virtual void OnObtain(T @object) {
            @object.OnObtain();
        }

        public object ObtainObject() {
            return Obtain();
        }

        /// <summary>
        /// The cast throws InvalidCastException for objects that are not T.
        /// </summary>
        public void FreeObject(object @object) {
            Free((T)@object);
        }

        protected virtual void OnFree(T @object) {
            @object.OnFree();
        }

        /// <summary>
        /// Unlike Free, nulls are skipped, OnFree runs before the push, and Peak is updated once
        /// after the loop.
        /// </summary>
        public void FreeAll(ICollection<T> objects) {
            if (objects == null) throw new ArgumentException("@object cannot be null");
            foreach (T @object in objects) {
                if (@object == null) continue;
                OnFree(@object);
                if (freeObjects.Count < Max) freeObjects.Push(@object);
            }
            Peak = Math.Max(Peak, freeObjects.Count);
        }

        /// <summary>
        /// Erases every stored object; Peak keeps its old value.
        /// </summary>
        public void Clear() {
            while (freeObjects.Count > 0) freeObjects.Pop().Erase();
        }
    }
}
