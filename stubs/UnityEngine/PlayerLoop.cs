// Stand-in for the engine's player loop: the lifecycle messages (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause/Quit), the
// coroutine scheduler, the end-of-frame destruction, and hooks the other stand-ins (physics,
// tweening, touches) run in. Messages are found by name on the script's class, public or not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        /// <summary>Every awoken, not destroyed MonoBehaviour, in the order they woke.</summary>
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        /// <summary>Each message method found (null: none) with its parameter count.</summary>
        static readonly Dictionary<(Type, string), (MethodInfo method, int parameters)> messages = new Dictionary<(Type, string), (MethodInfo, int)>();
        static float fixedAccumulator;

        /// <summary>Run after each fixed step's FixedUpdate (physics).</summary>
        internal static event Action FixedStepHooks;
        /// <summary>Run before the scripts' Update (input-driven stand-ins such as touches).</summary>
        internal static event Action EarlyUpdateHooks;
        /// <summary>Run after Update and the coroutines, before LateUpdate (tweens).</summary>
        internal static event Action UpdateHooks;

        internal static int ExceptionCount;

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            ExceptionCount++;
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static (MethodInfo method, int parameters) Find(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                if (m != null) break;
            }
            return messages[(type, name)] = (m, m?.GetParameters().Length ?? 0);
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name).method != null; }

        /// <summary>Calls one message on one script; an exception is logged and the loop goes on.</summary>
        internal static object Send(MonoBehaviour mb, string name, object arg = null)
        {
            var (m, parameters) = Find(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, parameters == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        /// <summary>Sends a message to every script on an active object, enabled or not (as collisions are).</summary>
        internal static void SendMessage(GameObject go, string name, object arg = null)
        {
            if (!go.IsLive || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Send(mb, name, arg);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { LogException(e); }
        }

        // ---- lifecycle --------------------------------------------------------------------------

        internal static void AwakeAndEnable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Guard(c.EngineAwake);
                if (c is MonoBehaviour mb)
                {
                    behaviours.Add(mb);
                    Send(mb, "Awake");
                }
            }
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (c is Behaviour b)
            {
                if (!b.enabled || b.enableCalled) return;
                b.enableCalled = true;
                Guard(b.EngineEnable);
                if (b is MonoBehaviour mb)
                {
                    Send(mb, "OnEnable");
                    if (!mb.pauseSent)
                    {
                        mb.pauseSent = true;
                        Send(mb, "OnApplicationPause", false);
                    }
                }
            }
            else if (!c.componentEnabled)
            {
                c.componentEnabled = true;
                Guard(c.EngineEnable);
            }
        }

        static void Disable(Component c)
        {
            if (c is Behaviour b)
            {
                if (!b.enableCalled) return;
                b.enableCalled = false;
                Guard(b.EngineDisable);
                if (b is MonoBehaviour mb) Send(mb, "OnDisable");
            }
            else if (c.componentEnabled)
            {
                c.componentEnabled = false;
                Guard(c.EngineDisable);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy || go.destroyed) return;
                if (!c.destroyed) AwakeAndEnable(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        /// <summary>OnDisable for what ran OnEnable, and the end of the scripts' coroutines.</summary>
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour mb) StopAllCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>An object was active and live (wasOn) and may no longer be, or the reverse.</summary>
        internal static void Transition(GameObject go, bool wasOn)
        {
            bool on = go.IsLive && go.activeInHierarchy;
            if (!wasOn && on) Activate(go);
            else if (wasOn && !on) Deactivate(go);
        }

        /// <summary>Runs the lifecycle of a scene's roots once the scene is built.</summary>
        internal static void ActivateScene(IEnumerable<GameObject> roots)
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.destroyed && go.activeInHierarchy) Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.go.IsLive || !b.go.activeInHierarchy || !b.awoken) return;
            if (b.enabled) AwakeAndEnable(b);
            else Disable(b);
        }

        // ---- destruction ------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is GameObject go && !go.IsLive || obj is Component c && !c.go.IsLive)
            {
                if (delay <= 0) { DestroyNow(obj); return; }
            }
            pendingDestroys.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.IsLive && go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.DestroyObject();
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the Transform is not allowed."); return; }
                if (c.go.IsLive) Disable(c);
                DestroyComponent(c);
                c.DestroyObject();
            }
            else obj.DestroyObject();
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
        }

        static void DestroyComponent(Component c)
        {
            if (!c.awoken) return;
            c.awoken = false;
            Guard(c.EngineDestroy);
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
        }

        static void ProcessDestroys()
        {
            if (pendingDestroys.Count == 0) return;
            var due = pendingDestroys.Where(p => p.time <= Time.time).ToList();
            pendingDestroys.RemoveAll(p => p.time <= Time.time);
            foreach (var p in due)
                if (!p.obj.destroyed) DestroyNow(p.obj);
        }

        // ---- coroutines -------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.go.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && ReferenceEquals(c.root, routine)).ToList()) Finish(co);
        }

        internal static void StopCoroutine(Coroutine co) { if (co != null) Finish(co); }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            coroutines.Remove(co);
        }

        /// <summary>Runs a coroutine until its next yield, descending into nested enumerators.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.finished) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.Wait(y);
                return;
            }
        }

        static void ResumeCoroutines(Coroutine.Phase phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
                if (co.Ready(phase)) Advance(co);
            }
        }

        // ---- the frame --------------------------------------------------------------------------

        static void Each(string message, Func<MonoBehaviour, bool> filter)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enableCalled && filter(mb)) Send(mb, message);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.enableCalled || mb.started) continue;
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        internal static void Step(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            SceneManagement.SceneManager.ProcessQueue();
            fixedAccumulator += Time.deltaTime;
            // Each frame runs every whole fixed step it owes, with no limit on how many. Unity
            // instead caps the fixed time one frame may run at Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                // Only scripts whose Start has run get FixedUpdate, and Starts run after the fixed
                // steps. A script enabled this frame therefore gets its first FixedUpdate on the
                // next frame, whereas Unity calls Start before a script's first FixedUpdate.
                Each("FixedUpdate", mb => mb.started);
                Guard(() => FixedStepHooks?.Invoke());
                ResumeCoroutines(Coroutine.Phase.FixedUpdate);
                Time.inFixedStep = false;
            }
            Guard(() => EarlyUpdateHooks?.Invoke());
            RunStarts();
            Each("Update", mb => mb.started);
            ResumeCoroutines(Coroutine.Phase.Update);
            Guard(() => UpdateHooks?.Invoke());
            Each("LateUpdate", mb => mb.started);
            ResumeCoroutines(Coroutine.Phase.EndOfFrame);
            ProcessDestroys();
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.go.activeInHierarchy) Send(mb, message, arg);
        }
    }
}
