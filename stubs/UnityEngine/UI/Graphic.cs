// Stand-ins for UnityEngine.UI.Graphic, MaskableGraphic, Image and Text, and UnityEngine.Canvas:
// UI components keeping their state (colour, sprite, fill, string, material); nothing is drawn
// and nothing is laid out.
using System;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        /// <summary>Shared by every graphic given no material of its own, as the engine's default UI material.</summary>
        static Material defaultMaterial;

        public Color color = Color.white;
        Material m_Material;

        public Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default"))); }
            set { m_Material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float m_FillAmount = 1;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
