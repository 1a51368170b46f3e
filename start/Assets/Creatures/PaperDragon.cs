/*
 * The paper dragon: its head flies ahead at the creature's speed, nose up while a finger is down
 * and down otherwise, turning back at the ceiling and the floor; its body segments follow the head
 * through target joints and pass through things.
 * Flying forward it breaks the walls it meets (PaperDragonCollisionPolicy, x speed at least 0)
 * and its jaw eats them; a door ends the run.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController PaperDragon()
        {
            GameObject root = Root<PaperDragonCollisionPolicy>("PaperDragon");
            root.GetComponent<PaperDragonCollisionPolicy>()
                .Set("conditionType", PaperDragonCollisionPolicy.ConditionType.SpeedX)
                .Set("conditionValue", 0f);
            GameObject movement = MovementChild<TouchTracking>(root);
            Rigidbody2D head = Body("Head", root.transform, 0, 18, gravityScale: 0);
            Polygon(head, 3, 3);
            GameObject jaw = Part("Jaw", head.transform, 1.5f, -1);
            // The eating animation ends with its event.
            jaw.Add<Animator>().AddEvent("isEating", true, "StopEating", 0.5f);
            GameObject parts = Build.Obj("BodyParts", root.transform);
            for (int i = 1; i <= 4; i++)
            {
                Rigidbody2D part = Body("Segment" + i, parts.transform, -2.5f * i, 18, gravityScale: 0);
                part.gameObject.tag = Tag.IGNORE;
                part.gameObject.Add<TargetJoint2D>();
                part.Shape<BoxCollider2D>(trigger: true).size = new Vector2(2, 2);
                part.gameObject.Add<ChineseDragonBody>();
            }
            return Controller(movement.Add<ChineseDragonMovement>()
                .Set("targetToFollow", head.transform)
                .Set("bodyParts", parts)
                .Set("head", head.gameObject)
                .Set("jaw", jaw.Add<PaperDragonJaw>()));
        }
    }
}
