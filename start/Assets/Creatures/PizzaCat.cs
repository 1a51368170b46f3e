/*
 * The pizza cat: a flying cat held by a target joint that moves ahead at the creature's speed and
 * to the finger's height while a finger is down; its eye looks at the finger and its trail
 * wobbles. Anything solid it touches, the camera's edge too, ends the run
 * (WeakCreatureCollisionPolicy).
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController PizzaCat()
        {
            GameObject root = Root<WeakCreatureCollisionPolicy>("PizzaCat");
            GameObject movement = MovementChild<TouchTracking>(root);
            // The joint holds the cat up: it flies without gravity.
            Rigidbody2D body = Body("Cat", root.transform, 0, 18, gravityScale: 0);
            body.Shape<BoxCollider2D>().size = new Vector2(4, 3);
            TargetJoint2D joint = body.gameObject.Add<TargetJoint2D>();
            joint.target = new Vector2(0, 18);
            // Listed on screen: where it looks shows the finger the cat follows.
            GameObject eye = Part("Eye", body.transform, 1, 0.5f, listed: true);
            eye.Add<TouchTracking>();
            eye.Add<PizzaCatEye>().Set("radiusMovement", 0.3f);
            Part("Trail", body.transform, -3, 0).Add<PizzaCatTrail>();
            return Controller(movement.Add<PizzaCatMovement>()
                .Set("targetToFollow", body.transform)
                .Set("targetJoint", joint));
        }
    }
}
