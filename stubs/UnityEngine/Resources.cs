// Stand-ins for UnityEngine.Resources, ResourceRequest, TextAsset and ScriptableObject. Resources
// reads a registry the start fills (assets and prefabs by path); a component type is served from
// its prefab, and a TextAsset not registered loads from the game's shipped data files (a
// Resources folder beside the program).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            if (registry.TryGetValue(path, out Object asset))
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in new[] { ".txt", ".json", ".csv", ".bytes" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file))
                        return registry[path] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        /// <summary>The asset is ready as the next frame begins.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            Engine.NextFrame(() => { request.asset = Load(path, type); request.Complete(); });
            return request;
        }

        /// <summary>Registered assets stay available; unloading only drops what a load kept.</summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }
}
