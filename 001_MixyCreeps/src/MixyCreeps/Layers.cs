/*
 * LayerData turns a Unity layer name into its layer index and a single-bit mask, once, when it is
 * built. Layers holds static readonly instances for the project's layers. They are resolved
 * through LayerMask.NameToLayer when the Layers class is first used.
 */
using UnityEngine;

namespace MixyCreeps
{
    public struct LayerData
    {
        public readonly string Name;
        public readonly int Layer;
        public readonly int Mask;
        public LayerData(string name)
        {
            this.Name = name;
            this.Layer = LayerMask.NameToLayer(name);
            // A single bit for the layer: layer 8 gives 1 << 8 = 256. Masks can be combined with |
            // for physics queries.
            this.Mask = 1 << this.Layer;
        }
    }

    public static class Layers
    {
        /// <summary>
        /// Each name must match a layer name in the project settings exactly, spelling and case
        /// included.
        /// </summary>
        public static readonly LayerData DEFAULT
            = new LayerData("Default");

        public static readonly LayerData CHILD_SELECTION
            = new LayerData("child-selection");

        public static readonly LayerData GROUND
            = new LayerData("ground");

        public static readonly LayerData CAMERA
            = new LayerData("camera");

        public static readonly LayerData IGNORE_CAMERA
            = new LayerData("ignore-camera");

        public static readonly LayerData INTERNAL_CREATURE_COLLISION
            = new LayerData("internal-creature-collision");

        public static readonly LayerData DAMAGE_ITEM
            = new LayerData("damage-item");

        public static readonly LayerData LANDSCAPE
            = new LayerData("landscape");

        public static readonly LayerData SPRITE_DISTORTION
            = new LayerData("sprite-distortion");

        public static readonly LayerData PAINT_OVER
            = new LayerData("paint-over");

        public static readonly LayerData PAINT_OVER_IGNORE_COLISION
            = new LayerData("paint-over-ignore-colision");
    }
}
