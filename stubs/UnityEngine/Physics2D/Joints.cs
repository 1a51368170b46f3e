// Stand-ins for UnityEngine.Joint2D, TargetJoint2D, WheelJoint2D, SpringJoint2D and JointMotor2D,
// solved by Simulation2D each fixed step on the bodies' velocities, before the bodies move. A body's
// point is taken about its position; an enabled joint acts on the dynamic bodies it joins, and the
// two bodies a joint joins do not collide.
// - TargetJoint2D pulls its body's `anchor` toward `target` as a damped spring (its frequency and
//   damping ratio), the force capped at maxForce.
// - WheelJoint2D holds its body, the wheel, by its centre at `connectedAnchor` of connectedBody (a
//   world point without one), free to turn; its motor turns the wheel toward motorSpeed (degrees a
//   second, clockwise relative to connectedBody, so a positive speed rolls it toward +x) with at
//   most maxMotorTorque.
// - SpringJoint2D keeps its body's centre `distance` from connectedBody's as a damped spring.
using System;

namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody2D))]
    public abstract class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;

        internal Rigidbody2D Body { get { return GetComponent<Rigidbody2D>(); } }

        /// <summary>Gets ready for this step's velocity iterations.</summary>
        internal abstract void Prepare(float dt);

        /// <summary>One velocity iteration.</summary>
        internal abstract void Solve();

        internal override void EngineEnable() { Simulation2D.joints.Add(this); }
        internal override void EngineDisable() { Simulation2D.joints.Remove(this); }
        internal override void EngineDestroy() { Simulation2D.joints.Remove(this); }

        /// <summary>A spring's softness and its pull (a velocity per unit of error) for the mass it moves, as Box2D's soft constraint.</summary>
        internal static (float gamma, float pull) Soft(float mass, float frequency, float dampingRatio, float dt)
        {
            float omega = 2 * Mathf.PI * frequency, k = mass * omega * omega, d = 2 * mass * dampingRatio * omega;
            float g = dt * (d + dt * k);
            float gamma = g > 0f ? 1f / g : 0f;
            return (gamma, dt * k * gamma);
        }
    }

    public sealed class TargetJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 target;
        public float maxForce = 1000f;
        public float dampingRatio = 1f;
        public float frequency = 5f;

        [NonSerialized] Vector2 r, bias, impulse;
        [NonSerialized] float gamma, maxImpulse;

        internal override void Prepare(float dt)
        {
            Rigidbody2D body = Body;
            r = (Vector2)transform.TransformPoint(anchor) - body.position;
            (gamma, float pull) = Soft(body.mass, frequency, dampingRatio, dt);
            bias = (body.position + r - target) * pull;
            impulse = Vector2.zero;
            maxImpulse = maxForce * dt;
        }

        internal override void Solve()
        {
            Rigidbody2D body = Body;
            Vector2 old = impulse;
            impulse += Simulation2D.PointImpulse(body, r, null, Vector2.zero, -(Simulation2D.PointVelocity(body, r) + bias + gamma * impulse), gamma);
            if (impulse.magnitude > maxImpulse) impulse *= maxImpulse / impulse.magnitude;
            Simulation2D.Push(body, impulse - old, r);
        }
    }

    public sealed class WheelJoint2D : Joint2D
    {
        /// <summary>How much of the wheel's drift from its anchor a step takes back.</summary>
        const float Stiffness = 0.3f;

        public Vector2 connectedAnchor;
        public JointMotor2D motor;

        [NonSerialized] Vector2 r, bias;
        [NonSerialized] float motorImpulse, maxMotorImpulse;

        internal override void Prepare(float dt)
        {
            Vector2 anchor = connectedBody != null ? (Vector2)connectedBody.transform.TransformPoint(connectedAnchor) : connectedAnchor;
            r = connectedBody != null ? anchor - connectedBody.position : Vector2.zero;
            bias = (Body.position - anchor) * (Stiffness / dt);
            motorImpulse = 0f;
            maxMotorImpulse = motor.maxMotorTorque * dt;
        }

        internal override void Solve()
        {
            Rigidbody2D wheel = Body;
            float turnMass = Simulation2D.InverseMass(wheel).inertia + Simulation2D.InverseMass(connectedBody).inertia;
            if (turnMass > 0f)
            {
                float relative = (Simulation2D.Spin(wheel) - Simulation2D.Spin(connectedBody)) + motor.motorSpeed * Mathf.Deg2Rad;
                float old = motorImpulse;
                motorImpulse = Mathf.Clamp(motorImpulse - relative / turnMass, -maxMotorImpulse, maxMotorImpulse);
                Simulation2D.Turn(wheel, motorImpulse - old);
                Simulation2D.Turn(connectedBody, old - motorImpulse);
            }
            Vector2 v = Simulation2D.PointVelocity(wheel, Vector2.zero) - Simulation2D.PointVelocity(connectedBody, r);
            Vector2 p = Simulation2D.PointImpulse(wheel, Vector2.zero, connectedBody, r, -(v + bias), 0f);
            Simulation2D.Push(wheel, p, Vector2.zero);
            Simulation2D.Push(connectedBody, -p, r);
        }
    }

    public sealed class SpringJoint2D : Joint2D
    {
        public float distance = 1f;
        public float dampingRatio;
        public float frequency = 1f;

        [NonSerialized] Vector2 axis;
        [NonSerialized] float mass, gamma, bias, impulse;

        internal override void Prepare(float dt)
        {
            Vector2 d = Body.position - (connectedBody != null ? connectedBody.position : Vector2.zero);
            axis = d.magnitude > 1e-4f ? d.normalized : Vector2.up;
            float inverse = Simulation2D.InverseMass(Body).mass + Simulation2D.InverseMass(connectedBody).mass;
            mass = 0f;
            if (inverse == 0f) return;
            (gamma, float pull) = Soft(1f / inverse, frequency, dampingRatio, dt);
            bias = (d.magnitude - distance) * pull;
            mass = 1f / (inverse + gamma);
            impulse = 0f;
        }

        internal override void Solve()
        {
            float v = Vector2.Dot(Simulation2D.PointVelocity(Body, Vector2.zero) - Simulation2D.PointVelocity(connectedBody, Vector2.zero), axis);
            float step = -mass * (v + bias + gamma * impulse);
            impulse += step;
            Simulation2D.Push(Body, axis * step, Vector2.zero);
            Simulation2D.Push(connectedBody, -axis * step, Vector2.zero);
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }
}
