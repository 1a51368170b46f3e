// Stand-ins for UnityEngine.Material and UnityEngine.Shader: a material keeps its shader and the
// texture and texture-offset properties set on it by name; a shader is only its name. Nothing is
// drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        // Property names and values side by side (lists, so that Instantiate copies them).
        List<string> names = new List<string>();
        List<object> values = new List<object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            names.AddRange(source.names);
            values.AddRange(source.values);
        }

        public void SetTexture(string name, Texture value) { Set(name, value); }

        public void SetTextureOffset(string name, Vector2 value) { Set(name + "_ST", value); }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST") is Vector2 v ? v : Vector2.zero; }

        void Set(string name, object value)
        {
            int i = names.IndexOf(name);
            if (i < 0)
            {
                names.Add(name);
                values.Add(value);
            }
            else values[i] = value;
        }

        object Get(string name)
        {
            int i = names.IndexOf(name);
            return i < 0 ? null : values[i];
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader() { }

        /// <summary>The shader of that name; any name is found (there are no shader files here).</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }
}
