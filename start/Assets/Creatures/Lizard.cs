/*
 * The Lizard's controller prefab: a body that keeps to the middle row at the creature's speed
 * (LizardMovement, no gravity) and, while a finger is down, fires its laser from the eye toward
 * the finger. The laser breaks what it touches that can break (LizardLaser) and, tagged
 * Invincible, takes what it touches (keys, coins) without harm; it is on the ignore-camera layer
 * so the camera's edges do not stop it. An energy bar over the body shows the laser's charge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps.Start
{
    public static partial class Creatures
    {
        static CreatureController Lizard()
        {
            GameObject body = Mover<CreatureCollisionPolicy, TouchTracking>("Lizard", Global.CeilY / 2, 3, 3, 0).gameObject;
            Transform eye = Build.Obj("Eye", body.transform, 1, 0.5f).transform;

            GameObject laser = Part("Laser", body.transform);
            laser.tag = Tag.INVINCIBLE;
            var beam = laser.transform.Shape<BoxCollider2D>(true, "ignore-camera");
            // One unit long from the eye: LizardMovement stretches it to the laser's length.
            beam.size = new Vector2(1, 0.5f);
            beam.offset = new Vector2(0.5f, 0);
            laser.Add<LizardLaser>();

            RectTransform canvas = Build.WorldCanvas("EnergyCanvas", body.transform, 0, 2.5f, 4, 0.5f);
            Slider energy = Build.Ui("EnergyBar", canvas, 0, 0, 4, 0.5f).gameObject.Add<Slider>();
            energy.fillRect = Build.Image("Fill", energy.transform, 0, 0, 4, 0.5f).Rect();

            return Controller(body.Add<LizardMovement>()
                .Set("targetToFollow", body.transform)
                .Set("eye", eye)
                .Set("laser", laser.transform)
                .Set("energyBar", energy));
        }
    }
}
