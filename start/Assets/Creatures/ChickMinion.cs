/*
 * The Chick Minion's controller prefab: a flock of four chicks (MiniClonesMovement makes them from
 * the Minion prefab). The first flies under gravity at the creature's speed and flaps up on each
 * tap (a release cuts the flap short); the others follow its path a few frames behind. Any solid
 * contact, hazard or door kills the leading chick (ChickMinionCollisionPolicy): the next one takes
 * its place mid-screen and blinks, invulnerable, for two seconds; the run ends with the last chick
 * or at a door. The chicks' eyes roll (ChickMinionEye); the "flutter" animation ends with its
 * EndAnimation event.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController ChickMinion()
        {
            GameObject root = Root<ChickMinionCollisionPolicy>("ChickMinion");
            GameObject flock = Build.Obj("Minions", root.transform, 0, Global.CeilY / 2);
            flock.Add<TouchTapping>();
            // The camera is placed before the creature wakes: it looks at the flock till a chick leads.
            var movement = flock.Add<MiniClonesMovement>()
                .Set("targetToFollow", flock.transform)
                .Set("minion", Minion())
                .Set("feather", Build.Effect("Feather", null, 1));
            return Controller(movement);
        }

        /// <summary>One chick: its body, wings and two rolling eyes, each chick's eyes drawn apart.</summary>
        static Minion Minion()
        {
            Rigidbody2D rb = Body("Minion", null, 0, 0, gravityScale: 3);
            rb.Shape<CircleCollider2D>().radius = 1;
            GameObject chick = rb.gameObject;
            chick.Add<Animator>().AddEvent("flutter", true, "EndAnimation", 0.3f);

            var eyes = new SpriteRenderer[2];
            for (int i = 0; i < eyes.Length; i++)
            {
                GameObject socket = Build.Obj("EyeSocket" + (i + 1), chick.transform, 0.3f + 0.4f * i, 0.3f);
                eyes[i] = Part("Eye", socket.transform, 0, 0).GetComponent<SpriteRenderer>();
                eyes[i].gameObject.Add<ChickMinionEye>();
            }
            var eyeSprites = new Sprite[4];
            for (int i = 0; i < eyeSprites.Length; i++) eyeSprites[i] = Build.Blank("ChickEyes" + (i + 1));

            return chick.Add<Minion>()
                .Set("spriteEyes", eyeSprites)
                .Set("spriteRenderEyes", eyes)
                .Set("wingLeft", Part("WingLeft", chick.transform, -0.6f, 0).GetComponent<SpriteRenderer>())
                .Set("wingRight", Part("WingRight", chick.transform, 0.6f, 0).GetComponent<SpriteRenderer>())
                .Set("jumpImpulse", 20f)
                .Set("jumpImpulseShort", 8f);
        }
    }
}
