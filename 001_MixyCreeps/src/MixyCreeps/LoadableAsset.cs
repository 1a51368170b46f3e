/*
 * One asset in Resources, by path, that is loaded and unloaded on request. LoadAsync reports
 * progress 1 and hands the asset over when the load ends, and at once when the asset is already
 * loaded, so a loading screen counting completions never waits on it. A component type is served
 * from its prefab, which is kept loaded: unloading only drops the reference.
 */
using System;
using UnityEngine;

namespace MixyCreeps
{
    public class LoadableAsset<T> where T : UnityEngine.Object
    {
        private readonly string path;

        public LoadableAsset(string path)
        {
            this.path = path;
        }

        public T Asset { get; private set; }

        public bool IsLoaded => Asset != null;

        public void Load()
        {
            Asset = Resources.Load<T>(path);
        }

        /// <summary>
        /// A missing resource still completes, with null.
        /// </summary>
        public void LoadAsync(Action<T> onLoaded, Action<float> onProgress)
        {
            if (IsLoaded)
            {
                Complete(onLoaded, onProgress);
                return;
            }

            ResourceRequest request = Resources.LoadAsync<T>(path);
            request.completed += operation =>
            {
                Asset = request.asset as T;
                Complete(onLoaded, onProgress);
            };
        }

        private void Complete(Action<T> onLoaded, Action<float> onProgress)
        {
            onProgress?.Invoke(1f);
            onLoaded?.Invoke(Asset);
        }

        public void Unload()
        {
            if (Asset != null && !(Asset is Component) && !(Asset is GameObject))
            {
                Resources.UnloadAsset(Asset);
            }

            Asset = null;
        }
    }
}
