/*
 * A level theme asset holding sprites and prefabs for landscape, background, ground, ceiling,
 * walls, spikes and items. It also owns pools for the theme-specific Background, WallPart,
 * GroundSpikes and CeilingSpikes types. Obtain and Free send a type to the theme's own pool when
 * there is one and to the shared ItemDatabase pools otherwise, and every obtained item is given
 * this theme. InitializeAndBufferPools fills the theme's pools and then the database's, across
 * frames, before calling back. ResetPools clears only the theme's own pools.
 */
using MixyCreeps.Pooling;
using Pooling;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    [CreateAssetMenu(fileName = "Theme", menuName = "ScriptableObjects/Theme")]
    public class Theme : AutoSavedScriptableObject, IPoolHolder
    {
        private const string LANDSCAPE_PATH = "/landscape";
        private const string BACKGROUND_PATH = "/background";
        private const string GROUND_PATH = "/ground";
        private const string CEILING_PATH = "/ceiling";
        private const string WALL_PART_PATH = "/wall_part";
        private const string GROUND_SPIKES_PATH = "/ground_spikes";
        private const string CEILING_SPIKES_PATH = "/ceiling_spikes";
        private const string MINE_PATH = "/mine";
        private const string COIN_PATH = "/coin";
        private const string KEY_PATH = "/key";
        private const string CHEST_PATH = "/chest";

        public LandscapeGroup Landscape;
        public Background Background;
        public Sprite[] Ground;
        public Sprite[] Ceiling;
        public WallPart[] WallPart;
        public GroundSpikes[] GroundSpikes;
        public CeilingSpikes[] CeilingSpikes;
        public Sprite Mine;
        public Sprite Coin;
        public Sprite Key;
        public Sprite Chest;
        public Sprite BigChest;

        private Dictionary<Type, IPool> pools;

        public IEnumerator InitializeAndBufferPools(Action onBufferEnded = null)
        {
            InitializeOwnedPools();

            foreach (var entry in pools)
            {
                entry.Value.Buffer();

                yield return null;
            }

            // Stepping the item database coroutine by hand runs it inside this one, one pool per
            // frame, so onBufferEnded fires only after both sets of pools are buffered.
            IEnumerator itemDatabaseBuffering = ItemDatabase.Instance.InitializeAndBufferPools();
            while (itemDatabaseBuffering.MoveNext())
            {
                yield return null;
            }

            onBufferEnded?.Invoke();
        }

        private void InitializeOwnedPools()
        {
            // Each pool is built with this theme and its own capacity.
            pools = new Dictionary<Type, IPool>()
            {
                { typeof(Background), new Background.Pool(this, 4)},
                { typeof(WallPart), new WallPart.Pool(this, 96) },
                { typeof(GroundSpikes), new GroundSpikes.Pool(this, 8)},
                { typeof(CeilingSpikes), new CeilingSpikes.Pool(this, 8)},
            };
        }

        /// <summary>
        /// Creates both sets of pools without buffering, the shared item pools first and then the
        /// theme's own.
        /// </summary>
        public void InitializePools()
        {
            ItemDatabase.Instance.InitializePools();

            InitializeOwnedPools();
        }

        /// <summary>
        /// Leaves the ItemDatabase pools untouched; those are cleared only by
        /// ItemDatabase.ResetPools.
        /// </summary>
        public void ResetPools()
        {
            foreach (var entry in pools)
            {
                entry.Value.Clear();
            }

            pools.Clear();
        }

        public Background ObtainBackground()
        {
            return (Background)pools[typeof(Background)].ObtainObject();
        }

        public void FreeBackground(Background background)
        {
            pools[typeof(Background)].FreeObject(background);
        }

        /// <summary>
        /// Routes by exact type: Obtain&lt;WallPart&gt; comes from this theme's pool, while
        /// Obtain&lt;Coin&gt; falls through to ItemDatabase, which throws if it has no pool for T.
        /// SetTheme runs on both routes, so shared items are given this theme on every obtain.
        /// </summary>
        public T Obtain<T>() where T : Item
        {
            Type type = typeof(T);
            T item;
            if (pools.ContainsKey(type))
            {
                item = (T)pools[typeof(T)].ObtainObject();
            }
            else
            {
                item = ItemDatabase.Instance.Obtain<T>();
            }

            item.SetTheme(this);

            return item;
        }

        /// <summary>
        /// Must be called with the same T used in Obtain so the item returns to the pool it came
        /// from.
        /// </summary>
        public void Free<T>(T item) where T : Item
        {
            Type type = typeof(T);

            if (pools.ContainsKey(type))
            {
                pools[typeof(T)].FreeObject(item);
            }
            else
            {
                ItemDatabase.Instance.Free(item);
            }
        }
    }
}
