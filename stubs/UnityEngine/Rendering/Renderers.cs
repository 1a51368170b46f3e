// Stand-ins for UnityEngine.Sprite, Material, Renderer and SpriteRenderer: state only, nothing is
// drawn.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
