// Stand-in for TouchScript's TouchManager: turns the host's pointer (UnityEngine.Input, mouse 0 =
// touch 0) into the life of a TouchPoint, early each frame, and hands it to every enabled gesture:
// every gesture gets every touch that begins while it is enabled (full-screen gestures), then that
// touch's moves and its end. Gestures get it in the order they were enabled.
using System;
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;

namespace TouchScript
{
    public sealed class TouchManager
    {
        static readonly List<Gesture> gestures = new List<Gesture>();
        static TouchPoint current;
        static int nextId;

        static TouchManager() { PlayerLoop.EarlyUpdateHooks += Update; }

        TouchManager() { }

        public static TouchManager Instance { get; } = new TouchManager();

        /// <summary>Dots per inch of the screen.</summary>
        public float DPI { get { return Screen.dpi; } }

        internal static void Add(Gesture gesture) { if (!gestures.Contains(gesture)) gestures.Add(gesture); }

        internal static void Remove(Gesture gesture) { gestures.Remove(gesture); }

        static void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                current = new TouchPoint(++nextId, Input.mousePosition);
                Deliver(current, (g, t) => g.Begin(t));
                return;
            }
            if (current == null) return;
            TouchPoint touch = current;
            Vector2 position = Input.mousePosition;
            if (position != touch.Position)
            {
                touch.MoveTo(position);
                Deliver(touch, (g, t) => g.Move(t));
            }
            if (!Input.GetMouseButton(0))
            {
                current = null;
                Deliver(touch, (g, t) => g.End(t));
            }
        }

        /// <summary>An exception in a gesture or its handlers is logged and the others still get the touch.</summary>
        static void Deliver(TouchPoint touch, Action<Gesture, TouchPoint> step)
        {
            foreach (Gesture g in gestures.ToArray())
            {
                try { step(g, touch); }
                catch (Exception e) { PlayerLoop.LogException(e); }
            }
        }
    }
}
