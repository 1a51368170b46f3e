/*
 * The Mammoth's controller prefab: a heavy body that hops ahead by itself (MammothMovement: a
 * small jump with a rock of the body every timeBetweenJumps) and swings its four legs as it goes.
 * It breaks the walls it runs into while not going back (WallDemolisherCollisionPolicy, x speed
 * at least 0); hazards and squeezes end its run. The legs hang on joints in the game; here joints
 * do not hold them, so they have no colliders and fall away once the first hop gives them weight.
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
            System.Func<string, float, Rigidbody2D> leg = (name, x) => Body(name, body.transform, x, -1.5f, gravityScale: 0, turns: true);
            var movement = body.gameObject.Add<MammothMovement>()
                .Set("targetToFollow", body.transform)
                .Set("timeBetweenJumps", 0.6f)
                .Set("rb2dForarm", leg("Forearm", 2))
                .Set("rb2dForarmBack", leg("ForearmBack", 1.2f))
                .Set("rb2Thing", leg("Thigh", -1.5f))
                .Set("rb2dThingBack", leg("ThighBack", -2.3f));
            return Controller(movement);
        }
    }
}
