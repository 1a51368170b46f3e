/*
 * The skateboarder: its wheels' motors speed up while they touch the ground (SkateboarderWheel);
 * a finger held and moved right of where it went down tilts the board forward, left of it
 * backward, lifting a wheel off the ground. The wheels hang under the board on their wheel joints,
 * and their motors roll the board along.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Skateboarder()
        {
            GameObject root = Root<CreatureCollisionPolicy>("Skateboarder");
            Rigidbody2D board = Body("Board", root.transform, 0, 1.5f, mass: 3, turns: true);
            board.Shape<BoxCollider2D>().size = new Vector2(5, 0.5f);
            BoxCollider2D rider = Part("Rider", board.transform, 0, 2.5f).Add<BoxCollider2D>();
            rider.size = new Vector2(1.5f, 4);
            board.gameObject.Add<TouchTracking>();
            foreach (float x in new[] { -1.8f, 1.8f })
            {
                Rigidbody2D wheel = Body(x < 0 ? "BackWheel" : "FrontWheel", root.transform, x, 0.6f, mass: 0.2f, turns: true);
                wheel.Shape<CircleCollider2D>().radius = 0.6f;
                WheelJoint2D axle = wheel.gameObject.Add<WheelJoint2D>();
                axle.connectedBody = board;
                axle.connectedAnchor = new Vector2(x, -0.9f);
                axle.motor = new JointMotor2D { maxMotorTorque = 10000 };
                wheel.gameObject.Add<SkateboarderWheel>();
            }
            // Strong enough to lift a wheel off the ground: a lean tips the board on the other.
            return Controller(board.gameObject.Add<SkateboarderMovement>().Set("targetToFollow", board.transform).Set("force", 100f));
        }
    }
}
