// Stand-in for UnityEngine.SceneManagement: a scene is a name the start registered with a builder
// (code that creates its objects). Loading runs the builder with the lifecycle held back, then
// wakes the new objects; unloading destroys the scene's roots. Loads and unloads asked for during
// a frame are carried out as the next frame begins. Objects created outside any build go to the
// active scene; objects created while the start builds prefabs belong to no scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public int handle { get { return data?.handle ?? 0; } }
        public bool IsValid() { return data != null; }

        public GameObject[] GetRootGameObjects()
        {
            SceneData d = data;
            return GameObject.Live.Where(g => g.transform.parent == null && g.ownScene == d && d != null).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return handle; }
    }

    internal sealed class SceneData
    {
        static int nextHandle = 1;
        internal readonly int handle = nextHandle++;
        internal readonly string name;
        internal bool loaded;
        internal bool building;

        internal SceneData(string name) { this.name = name; }

        /// <summary>The scene being built, else the active one; none while prefabs are built.</summary>
        internal static SceneData ForNewObject()
        {
            if (SceneManager.prefabDepth > 0) return null;
            return SceneManager.building ?? SceneManager.active;
        }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Action> queue = new List<Action>();
        internal static SceneData active;
        internal static SceneData building;
        internal static int prefabDepth;
        static SceneData dontDestroy;

        static SceneManager()
        {
            active = new SceneData("Untitled") { loaded = true };
            loaded.Add(active);
        }

        internal static SceneData DontDestroyOnLoadScene
        {
            get
            {
                if (dontDestroy == null) dontDestroy = new SceneData("DontDestroyOnLoad") { loaded = true };
                return dontDestroy;
            }
        }

        public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.data == dontDestroy) return false;
            active = scene.data;
            return true;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (scene.data != null) go.MoveToScene(scene.data);
        }

        /// <summary>
        /// This stub loads at once: the builder runs and the new objects wake before LoadScene
        /// returns. Unity's LoadScene finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { Load(name, mode, new AsyncOperation()); }

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            queue.Add(() => Load(name, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            queue.Add(() => { Unload(loaded.FirstOrDefault(s => s.name == name)); op.Complete(); });
            return op;
        }

        /// <summary>
        /// This stub unloads the first loaded scene that has this scene's name, which may be a
        /// different scene when two share a name. Unity unloads the given scene itself.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

        internal static void ProcessQueue()
        {
            while (queue.Count > 0)
            {
                Action next = queue[0];
                queue.RemoveAt(0);
                next();
            }
        }

        static void Load(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (SceneData s in loaded.ToArray()) Unload(s);
            var scene = new SceneData(name) { loaded = true, building = true };
            loaded.Add(scene);
            if (active == null) active = scene;
            SceneData outer = building;
            building = scene;
            try { build(); }
            catch (Exception e) { PlayerLoop.LogException(e); }
            finally { building = outer; scene.building = false; }
            PlayerLoop.ActivateScene(new Scene(scene).GetRootGameObjects());
            op.Complete();
        }

        static void Unload(SceneData scene)
        {
            if (scene == null || !scene.loaded) return;
            foreach (GameObject root in new Scene(scene).GetRootGameObjects()) PlayerLoop.DestroyNow(root);
            scene.loaded = false;
            loaded.Remove(scene);
            if (active == scene) active = loaded.FirstOrDefault();
        }
    }
}
