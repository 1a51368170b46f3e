/*
 * Adds two BoxCollider2D walls to this object, each collisionWidth wide and as tall as the main
 * camera's view, placed just beyond its left and right edges, and exposes them statically until
 * this object is destroyed. The Item overrides do nothing.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class CameraCollision : Item
    {
        [SerializeField]
        private float collisionWidth = 20f;
        public static BoxCollider2D leftCollider { get; private set; }
        public static BoxCollider2D rightCollider { get; private set; }

        protected override void Awake()
        {
            var world = Camera.main.WorldSpaceCameraRect();
            Vector2 size = world.size;
            size.x = collisionWidth;

            Vector2 offset = Vector2.zero;

            // Offsets are relative to this object: with a 20-unit view and width 20 the left wall
            // is centred at -20, so its inner edge lies at -10, the left edge of a view centred
            // here.
            offset.x = -(world.width + size.x) / 2;
            leftCollider = AddCollision(offset, size);

            offset.x = (world.width + size.x) / 2;
            rightCollider = AddCollision(offset, size);

            base.Awake();
        }

        BoxCollider2D AddCollision(Vector2 offset,Vector2 size)
        {
            var col = gameObject.AddComponent<BoxCollider2D>();
            col.size = size;
            col.offset = offset;

            return col;
        }

        protected override void ApplyTheme()
        {

        }

        public override void Destroy()
        {
        }

        public override void TriggerBehaviour()
        {

        }

        private void OnDestroy()
        {
            leftCollider = null;
            rightCollider = null;
        }
    }
}
