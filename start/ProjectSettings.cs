/*
 * The project settings the scripts rely on: the screen, the frame rate and fixed step, the layer
 * names the Layers class looks up, and which layers do not collide.
 */
using UnityEngine;

namespace MixyCreeps.Start
{
    public static class ProjectSettings
    {
        static readonly string[] LayerNames =
        {
            "child-selection", "ground", "camera", "ignore-camera", "internal-creature-collision",
            "damage-item", "landscape", "sprite-distortion", "paint-over", "paint-over-ignore-colision"
        };

        public static void Apply()
        {
            Screen.SetResolution(1920, 1080, true);
            Application.targetFrameRate = 60;
            Time.fixedDeltaTime = 0.02f;
            for (int i = 0; i < LayerNames.Length; i++)
                Engine.SetLayerName(8 + i, LayerNames[i]);

            int camera = LayerMask.NameToLayer("camera");
            int internalCollision = LayerMask.NameToLayer("internal-creature-collision");
            for (int layer = 0; layer < 32; layer++)
            {
                // The camera's edges push only the creature (Default layer and its parts).
                if (layer != 0 && layer != internalCollision) Physics2D.IgnoreLayerCollision(camera, layer, true);
                // Scenery and paint-over layers take no part in collisions.
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("landscape"), layer, true);
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("paint-over-ignore-colision"), layer, true);
            }
            Physics2D.IgnoreLayerCollision(internalCollision, internalCollision, true);
            Physics2D.IgnoreLayerCollision(camera, LayerMask.NameToLayer("ignore-camera"), true);
        }
    }
}
