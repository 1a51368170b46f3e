// Stand-in for UnityEngine.LayerMask: a bit mask of the 32 layers, whose names the start sets as
// the project settings would.
namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly string[] names = LayerNames.Concat32(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" });

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++)
                if (!string.IsNullOrEmpty(names[i]) && names[i] == layerName) return i;
            return -1;
        }
    }

    static class LayerNames
    {
        internal static string[] Concat32(string[] builtIn)
        {
            var all = new string[32];
            for (int i = 0; i < 32; i++) all[i] = i < builtIn.Length ? builtIn[i] : "";
            return all;
        }
    }
}
