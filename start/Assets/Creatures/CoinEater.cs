/*
 * The Coin Eater's controller prefab: a chomping box that goes straight on at the creature's
 * speed and that a swipe turns up, down, left or right (CoinEaterMovement moves its transform;
 * its skull and jaw swing as it chews). Moved by its transform, it has a weightless body that the
 * walls push back.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController CoinEater()
        {
            GameObject root = Root<CreatureCollisionPolicy>("CoinEater");
            Rigidbody2D body = Body("Body", root.transform, 0, Global.CeilY / 2, gravityScale: 0);
            body.Shape<CircleCollider2D>().radius = 1.5f;
            var movement = body.gameObject.Add<CoinEaterMovement>()
                .Set("targetToFollow", body.transform)
                .Set("skull", Part("Skull", body.transform, 0, 0.5f).transform)
                .Set("jaw", Part("Jaw", body.transform, 0, -0.5f).transform);
            return Controller(movement);
        }
    }
}
