// Stand-in for TouchScript's TouchPoint: one touch on the screen, kept up to date while the finger
// is down (TouchManager moves it each frame), so a script may hold it and poll Position.
using UnityEngine;
using TouchScript.Layers;

namespace TouchScript
{
    public sealed class TouchPoint
    {
        internal TouchPoint(int id, Vector2 position)
        {
            Id = id;
            Position = position;
        }

        /// <summary>Unique for the session: each finger down gets the next id.</summary>
        public int Id { get; }

        /// <summary>Screen pixels, origin bottom left.</summary>
        public Vector2 Position { get; private set; }

        /// <summary>The stand-in has no touch layers: a touch belongs to none.</summary>
        public TouchLayer Layer { get { return null; } }

        /// <summary>The stand-in does no hit test when a touch begins: no target.</summary>
        public Transform Target { get { return null; } }

        internal void MoveTo(Vector2 position) { Position = position; }

        public override string ToString() { return "Touch " + Id + " at " + Position; }
    }
}
