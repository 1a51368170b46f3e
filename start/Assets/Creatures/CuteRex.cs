/*
 * The Cute Rex's controller prefab: a round little dinosaur that runs at its own speed and jumps
 * by itself a second after touching ground (CuteRexMovement). A tap turns its head toward the
 * finger and bites (CuteRextBite: the "isBite" animation ends with the EndBite event, and the
 * head turns back). The head's jaw is tagged Invincible: what it bites, it takes without harm.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController CuteRex()
        {
            GameObject root = Root<CreatureCollisionPolicy>("CuteRex");
            Rigidbody2D body = Body("Body", root.transform, 0, 1.5f);
            body.Shape<CircleCollider2D>().radius = 1.5f;
            body.gameObject.Add<TouchTapping>();

            GameObject head = Part("Head", body.transform, 1.5f, 1.5f);
            head.tag = Tag.INVINCIBLE;
            var jaw = head.transform.Shape<BoxCollider2D>(true, "ignore-camera");
            jaw.size = new Vector2(2.5f, 1.5f);
            jaw.offset = new Vector2(1, 0);
            // The jaw's art, listed on screen: it rises and falls as the head turns to bite.
            Part("Jaw", head.transform, 1, 0, listed: true);
            head.Add<TouchTapping>();
            head.Add<Animator>().AddEvent("isBite", true, "EndBite", 0.3f);
            head.Add<CuteRextBite>().Set("targetToFollow", head.transform);

            var movement = body.gameObject.Add<CuteRexMovement>()
                .Set("targetToFollow", body.transform)
                .Set("speed", 10f)
                .Set("jumpForce", 800f)
                .Set("offsetGroundDetection", 1.2f);
            return Controller(movement);
        }
    }
}
