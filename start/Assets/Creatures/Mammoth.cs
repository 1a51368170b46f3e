/*
 * The Mammoth's controller prefab: a heavy body that hops ahead by itself (MammothMovement: a
 * small jump with a rock of the body every timeBetweenJumps) and swings its four legs as it goes.
 * It breaks the walls it runs into while not going back (WallDemolisherCollisionPolicy, x speed
 * at least 0); hazards and squeezes end its run. Each leg hangs at its hip on a wheel joint, free
 * to swing as the movement turns it.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Mammoth()
        {
            GameObject root = Root<WallDemolisherCollisionPolicy>("Mammoth");
            root.GetComponent<WallDemolisherCollisionPolicy>()
                .Set("conditionType", WallDemolisherCollisionPolicy.ConditionType.SpeedX)
                .Set("conditionValue", 0f);

            Rigidbody2D body = Body("Body", root.transform, 0, 2.5f, mass: 4, drag: 0.8f);
            body.Shape<BoxCollider2D>().size = new Vector2(6, 5);
            Rigidbody2D Leg(string name, float x)
            {
                Rigidbody2D leg = Body(name, body.transform, x, -1.5f, mass: 0.25f, gravityScale: 0, turns: true);
                WheelJoint2D hip = leg.gameObject.Add<WheelJoint2D>();
                hip.connectedBody = body;
                hip.connectedAnchor = new Vector2(x, -1.5f);
                return leg;
            }
            var movement = body.gameObject.Add<MammothMovement>()
                .Set("targetToFollow", body.transform)
                .Set("timeBetweenJumps", 0.6f)
                .Set("rb2dForarm", Leg("Forearm", 2))
                .Set("rb2dForarmBack", Leg("ForearmBack", 1.2f))
                .Set("rb2Thing", Leg("Thigh", -1.5f))
                .Set("rb2dThingBack", Leg("ThighBack", -2.3f));
            return Controller(movement);
        }
    }
}
