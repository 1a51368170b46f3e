// The host's side of the stand-in engine (not a Unity API): what the start calls to register
// scenes and Resources assets, build prefabs outside any scene, feed input, and run frames.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<Action> nextFrame = new List<Action>();

        static Engine()
        {
            PlayerLoop.EarlyUpdateHooks += () =>
            {
                Action[] due = nextFrame.ToArray();
                nextFrame.Clear();
                foreach (Action a in due) a();
            };
        }

        internal static void NextFrame(Action action) { nextFrame.Add(action); }

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Step(float dt) { PlayerLoop.Step(dt); }

        public static bool QuitRequested { get { return Application.quitRequested; } }

        /// <summary>Exceptions the scripts threw (each also printed).</summary>
        public static int ExceptionCount { get { return PlayerLoop.ExceptionCount; } }

        public static void RegisterScene(string name, Action build) { SceneManager.builders[name] = build; }

        public static void RegisterResource(string path, Object asset) { Resources.registry[path] = asset; }

        /// <summary>A development build: Debug.isDebugBuild is true.</summary>
        public static void SetDevelopmentBuild(bool development) { Debug.isDebugBuild = development; }

        public static void SetLayerName(int layer, string name) { LayerMask.names[layer] = name; }

        /// <summary>Objects created inside build belong to no scene: nothing runs on them.</summary>
        public static T BuildPrefab<T>(Func<T> build)
        {
            SceneManager.prefabDepth++;
            try { return build(); }
            finally { SceneManager.prefabDepth--; }
        }

        /// <summary>Pointer position in screen pixels (origin bottom left) and whether it is down.</summary>
        public static void SetPointer(Vector2 position, bool pressed) { Input.SetPointer(position, pressed); }

        /// <summary>A key down for one frame.</summary>
        public static void TapKey(KeyCode key) { Input.TapKey(key); }

        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void SetApplicationPaused(bool paused) { PlayerLoop.Broadcast("OnApplicationPause", paused); }

        public static IEnumerable<Scene> LoadedScenes
        {
            get { foreach (SceneData s in SceneManager.loaded) yield return new Scene(s); }
        }

        /// <summary>Every live GameObject, in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects
        {
            get { foreach (GameObject g in GameObject.Live.ToArray()) if (g.IsLive) yield return g; }
        }
    }
}
