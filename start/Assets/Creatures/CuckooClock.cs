/*
 * The Cuckoo Clock's controller prefab: a clock on the floor whose cannon swings up and down
 * (CuckooClockCannon) until a touch shows the power bar, which fills and empties
 * (CuckooClockPowerBar); the next touch opens the bullet door and, half a second later, shoots
 * the cuckoo (CuckkoClockBullet) at the cannon's angle with the bar's share of maxForce. In
 * flight, holding fires the turbo while its bar lasts (CuckooClockTurboBar, following the
 * bullet); fast, it burns (FireAuraDirectioncontroller) and breaks the walls it hits
 * (CuckooColisionPolicy, on its x speed); slow, a wall kills it; a mine throws it up. The run ends
 * when it slows to a stop. Ten blowers fan out with the cannon; the pendulum swings.
 */
using UnityEngine;
using UnityEngine.UI;
using CuckooPolicy = MixyCreeps.MixyCreeps.CuckooColisionPolicy;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController CuckooClock()
        {
            GameObject root = Root<CuckooPolicy>("CuckooClock");
            root.GetComponent<CuckooPolicy>().Set("conditionType", CuckooPolicy.ConditionType.SpeedX);

            GameObject clock = Part("Clock", root.transform, 0, 4);
            clock.Add<TouchTracking>();
            Part("Pendulum", clock.transform, 0, -2).Add<CuckooClockPendulum>();
            GameObject cannon = Part("Cannon", clock.transform, 1.5f, 2);
            cannon.Add<CuckooClockCannon>();

            Rigidbody2D rb = Body("Bullet", root.transform, 1.5f, 6, turns: true);
            rb.Shape<CircleCollider2D>().radius = 1;
            GameObject bullet = rb.gameObject;
            GameObject aura = Part("FireAura", root.transform, 1.5f, 6);

            var movement = clock.Add<CuckooClockMovement>()
                .Set("targetToFollow", bullet.transform)
                .Set("maxForce", 30f)
                .Set("bulletDoor", Part("BulletDoor", clock.transform, 1.5f, 2).transform)
                .Set("powerBar", Bar<CuckooClockPowerBar>("PowerBar", clock.transform, 4.5f, "powerBarImage"))
                .Set("cannon", cannon.GetComponent<CuckooClockCannon>())
                .Set("blower", Part("Blower", null))
                .Set("bullet", bullet.Add<CuckkoClockBullet>()
                    .Set("maxSpeed", 24f)
                    .Set("turboBar", Bar<CuckooClockTurboBar>("TurboBar", root.transform, 8.5f, "powerBarImage"))
                    .Set("fireAura", aura.Add<FireAuraDirectioncontroller>().Set("birdBullet", rb)));
            return Controller(movement);
        }

        /// <summary>A gauge over the clock: a small canvas whose fill image the script sets.</summary>
        static T Bar<T>(string name, Transform parent, float y, string fillField) where T : MonoBehaviour
        {
            RectTransform bar = Build.WorldCanvas(name, parent, 1.5f, y, 4, 0.5f);
            return bar.gameObject.Add<T>().Set(fillField, Build.Image("Fill", bar, 0, 0, 4, 0.5f));
        }
    }
}
