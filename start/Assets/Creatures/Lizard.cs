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
            // Stored inactive: GameManager sets its data and position before it wakes.
            GameObject root = Build.Obj("Lizard");
            root.SetActive(false);
            root.Add<CreatureCollisionPolicy>();

            GameObject body = Build.Obj("Body", root.transform, 0, Global.CeilY / 2);
            Rigidbody2D rb = body.Add<Rigidbody2D>();
            rb.gravityScale = 0;
            rb.freezeRotation = true;
            body.Add<BoxCollider2D>().size = new Vector2(3, 3);
            body.Add<SpriteRenderer>().sprite = Build.ArtSprite("Lizard");
            body.Add<TouchTracking>();
            Transform eye = Build.Obj("Eye", body.transform, 1, 0.5f).transform;

            GameObject laser = Build.Obj("Laser", body.transform);
            laser.tag = Tag.INVINCIBLE;
            laser.layer = Layers.IGNORE_CAMERA.Layer;
            var beam = laser.Add<BoxCollider2D>();
            beam.isTrigger = true;
            // One unit long from the eye: LizardMovement stretches it to the laser's length.
            beam.size = new Vector2(1, 0.5f);
            beam.offset = new Vector2(0.5f, 0);
            laser.Add<SpriteRenderer>().sprite = Build.Blank("Laser");
            laser.Add<LizardLaser>();

            RectTransform canvas = Build.Ui("EnergyCanvas", body.transform, 0, 0, 4, 0.5f);
            canvas.localPosition = new Vector3(0, 2.5f, 0);
            canvas.gameObject.Add<Canvas>();
            Slider energy = Build.Ui("EnergyBar", canvas, 0, 0, 4, 0.5f).gameObject.Add<Slider>();
            energy.fillRect = Build.Image("Fill", energy.transform, 0, 0, 4, 0.5f).Rect();

            var movement = body.Add<LizardMovement>()
                .Set("targetToFollow", body.transform)
                .Set("eye", eye)
                .Set("laser", laser.transform)
                .Set("energyBar", energy);
            return root.Add<CreatureController>().Set("movement", movement);
        }
    }
}
