/*
 * Holds the level item prefabs and wall textures as a singleton asset loaded from Resources, and
 * owns one object pool per item type, keyed by that type. Pools must be created by InitializePools
 * or the buffering coroutine before Obtain or Free is called, because both index the dictionary
 * directly and throw for a type with no pool. ResetPools clears every pool and empties the
 * dictionary. Unload drops the cached instance, so the next Instance access loads the asset again.
 */
using MixyCreeps.Pooling;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pooling;

namespace MixyCreeps
{
    [CreateAssetMenu(fileName = "ItemDatabase", menuName = "ScriptableObjects/ItemDatabase")]
    public class ItemDatabase : AutoSavedScriptableObject, IPoolHolder
    {
        private static ItemDatabase instance;

        [SerializeField]
        public Coin CoinPrefab;
        [SerializeField]
        public Mine MinePrefab;
        [SerializeField]
        public Door DoorPrefab;
        [SerializeField]
        public ParticleSystem ExplosionPrefab;
        [SerializeField]
        public Key KeyPrefab;
        [SerializeField]
        public Chest ChestPrefab;
        [SerializeField]
        public BigChest BigChestPrefab;
        [SerializeField]
        public Ground GroundPrefab;
        [SerializeField]
        public Ceiling CeilingPrefab;
        [SerializeField]
        public Texture[] WallTextures;

        [SerializeField]
        public ParticleSystem DefaultKillPrefab;

        private Dictionary<Type, IPool> pools;

        public static ItemDatabase Instance
        {
            get
            {
                if (instance == null)
                {
                    // Loaded on first access from the Resources asset named ItemDatabase. If the
                    // asset is absent, instance stays null and every later access tries again.
                    instance = Resources.Load<ItemDatabase>("ItemDatabase");
                }

                return instance;
            }
        }

        /// <summary>
        /// Buffers one pool per frame by yielding after each, so the nine pools fill over nine
        /// frames rather than stalling one. onBufferEnded runs after the last pool.
        /// </summary>
        public IEnumerator InitializeAndBufferPools(Action onBufferEnded = null)
        {
            InitializePools();

            foreach (var entry in pools)
            {
                entry.Value.Buffer();

                yield return null;
            }

            onBufferEnded?.Invoke();
        }

        public void InitializePools()
        {
            // Each entry pairs an item type with a new pool of its own capacity; calling this
            // again replaces the whole dictionary.
            pools = new Dictionary<Type, IPool>()
            {
                { typeof(Wall), new Wall.Pool(96)},
                { typeof(Coin), new Coin.Pool(32) },
                { typeof(Mine), new Mine.Pool(8)},
                { typeof(Door), new Door.Pool(1)},
                { typeof(Ground), new Ground.Pool(8) },
                { typeof(Ceiling), new Ceiling.Pool(8) },
                { typeof(Key), new Key.Pool(8)},
                { typeof(Chest), new Chest.Pool(8)},
                { typeof(BigChest), new BigChest.Pool(1)},
            };
        }

        public void ResetPools()
        {
            foreach (var entry in pools)
            {
                entry.Value.Clear();
            }

            pools.Clear();
        }

        public T Obtain<T>() where T : Item
        {
            // Looks up the exact type T, so Obtain<Coin> and Free<Coin> must use the registered
            // type rather than a base type; the cast assumes that pool produces T.
            return (T)pools[typeof(T)].ObtainObject();
        }

        public void Free<T>(T item) where T : Item
        {
            pools[typeof(T)].FreeObject(item);
        }

        public void Unload()
        {
            // The cached reference is cleared before the asset is unloaded, so Instance reloads it
            // instead of returning the unloaded object.
            var template = instance;
            instance = null;
            Resources.UnloadAsset(template);
        }
    }

}
