// Stand-in for UnityEngine.Rigidbody2D and its enums: a 2D body whose velocity, gravity, forces,
// impulses and torque Simulation2D integrates each fixed step, moving the body's transform
// (position and z rotation), slowed by its linear drag. A kinematic body moves by its velocity but
// takes no forces, gravity or drag.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyInterpolation2D { None, Interpolate }

    public sealed class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyInterpolation2D interpolation;

        [NonSerialized] public Vector2 velocity;
        /// <summary>Degrees per second, counter-clockwise.</summary>
        [NonSerialized] public float angularVelocity;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque, angularImpulse;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>A force acts in the next step; an impulse changes a dynamic body's velocity at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Force) this.force += force;
            else if (!isKinematic) velocity += force / Mathf.Max(mass, 1e-4f);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) angularImpulse += torque;
            else this.torque += torque;
        }

        internal override void EngineEnable() { Simulation2D.bodies.Add(this); }
        internal override void EngineDisable() { Simulation2D.bodies.Remove(this); }
        internal override void EngineDestroy() { Simulation2D.bodies.Remove(this); }
    }
}
