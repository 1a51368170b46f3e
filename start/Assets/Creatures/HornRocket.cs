/*
 * The Horn Rocket's controller prefab: a three-stage rocket on its launch pad, tilted 30 degrees.
 * During the countdown the launch button charges it (each press calls IncrementSize, as the
 * button's persistent listener); at "Go!" it takes off with an impulse as strong as the charge
 * (HornRocketMovement). Each time it turns down, a tap drops its rear stage with an explosion and
 * sends it up again. It breaks what can break and ends its run on the ground
 * (MissileColisionPolicy), in its own explosion. The stages are tagged Ignore, so a dropped one
 * lands harmlessly; all its parts are on the internal-creature-collision layer. Its countdown,
 * charge bar, launch and phase buttons ride with it on a canvas of its own, which does not turn
 * with it (DontRotate).
 */
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController HornRocket()
        {
            GameObject root = Root<MissileColisionPolicy>("HornRocket");
            Rigidbody2D rocket = Body("Rocket", root.transform, 0, 4, mass: 5, turns: true);
            rocket.Shape<PolygonCollider2D>(layer: "internal-creature-collision").points = new[]
            {
                new Vector2(-2, -0.6f), new Vector2(1.4f, -0.6f), new Vector2(2, 0), new Vector2(1.4f, 0.6f), new Vector2(-2, 0.6f),
            };
            rocket.gameObject.Add<TouchTapping>();

            // GetComponentsInChildren order: the rocket, then stage 1, then stage 2 (dropped first).
            for (int i = 1; i <= 2; i++)
            {
                Rigidbody2D stage = Body("Stage" + i, rocket.transform, -1.25f - 1.5f * i, 0, turns: true);
                stage.tag = Tag.IGNORE;
                stage.Shape<BoxCollider2D>(layer: "internal-creature-collision").size = new Vector2(1.5f, 1.2f);
            }

            RectTransform hud = Build.WorldCanvas("RocketHud", rocket.transform, 0, 5, 600, 500, 0.02f);
            hud.gameObject.Add<DontRotate>();
            Image barBG = Build.Image("PowerBarBG", hud, 0, 0, 300, 40);
            Image bar = Build.Image("PowerBar", barBG.transform, 0, 0, 300, 40);
            Button launch = Build.Button("LaunchButton", hud, 0, -120);
            Image phase = Build.Image("PhaseButton", hud, 0, 220, 120, 120, Build.ArtSprite("PhaseButton"));

            var movement = rocket.gameObject.Add<HornRocketMovement>()
                .Set("targetToFollow", rocket.transform)
                .Set("explosionParticlesPrefab", Build.Effect("RocketExplosion", null, 1))
                .Set("cachedTransform", rocket.transform)
                .Set("countdownDisplay", Build.Label("Countdown", hud, 0, 120))
                .Set("launchButton", launch)
                .Set("phaseButton", phase)
                .Set("imageBar", bar)
                .Set("barBG", barBG);
            launch.onClick.AddPersistentListener(movement, "IncrementSize");
            return Controller(movement);
        }
    }
}
