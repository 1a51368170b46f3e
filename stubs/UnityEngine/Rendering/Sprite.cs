// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot (given as a fraction of
// the rectangle) and a number of pixels per world unit; its bounds are the local box a sprite
// renderer covers. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Texture2D _texture;
        Rect _rect;
        Vector2 normalizedPivot;
        float _pixelsPerUnit;

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = "", _texture = texture, _rect = rect, normalizedPivot = pivot, _pixelsPerUnit = pixelsPerUnit };
        }

        public Texture2D texture { get { return _texture; } }
        public Rect rect { get { return _rect; } }
        public float pixelsPerUnit { get { return _pixelsPerUnit; } }

        /// <summary>In world units, from the pivot: the box a renderer at the origin covers.</summary>
        public Bounds bounds
        {
            get
            {
                var size = new Vector2(_rect.width, _rect.height) / _pixelsPerUnit;
                var center = new Vector2((0.5f - normalizedPivot.x) * size.x, (0.5f - normalizedPivot.y) * size.y);
                return new Bounds(center, size);
            }
        }
    }
}
