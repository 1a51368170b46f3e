// Stand-ins for UnityEngine.Joint2D, TargetJoint2D, WheelJoint2D and JointMotor2D: joints keep
// their settings and do not solve (nothing pulls a body toward a target or turns a wheel).
namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody2D))]
    public abstract class Joint2D : Behaviour
    {
    }

    public sealed class TargetJoint2D : Joint2D
    {
        public Vector2 target;
        public float maxForce = 1000f;
        public float dampingRatio = 1f;
        public float frequency = 5f;
    }

    public sealed class WheelJoint2D : Joint2D
    {
        public JointMotor2D motor;
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }
}
