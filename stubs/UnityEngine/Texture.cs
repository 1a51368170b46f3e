// Stand-in for UnityEngine.Texture and UnityEngine.Texture2D: an image asset; a Texture2D holds
// real pixels (x from the left, y from the bottom), all transparent black when created.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }

        /// <summary>Uploads the pixels to the graphics card in the engine; nothing to do here.</summary>
        public void Apply() { }

        private int Index(int x, int y) { return y * width + x; }
    }
}
