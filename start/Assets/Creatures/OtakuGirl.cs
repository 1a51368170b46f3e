/*
 * The otaku girl: runs at the creature's speed; a tap on the ground jumps, a tap in the air gives
 * one of three fight boosts until she lands (the fight animation ends with EndFight).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController OtakuGirl()
        {
            GameObject root = Root<CreatureCollisionPolicy>("OtakuGirl");
            // The pivot is at her feet, a little above the collider's bottom, where the ground ray starts.
            Rigidbody2D girl = Body("Girl", root.transform, 0, 0.1f, mass: 2.5f);
            BoxCollider2D shape = girl.Shape<BoxCollider2D>();
            shape.size = new Vector2(2, 5);
            shape.offset = new Vector2(0, 2.4f);
            girl.gameObject.Add<TouchTapping>();
            girl.gameObject.Add<Animator>().AddEvent("isFight", true, "EndFight", 0.4f);
            return Controller(girl.gameObject.Add<OtakuGirlMovement>().Set("targetToFollow", girl.transform));
        }
    }
}
