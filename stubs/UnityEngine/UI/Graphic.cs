// Stand-ins for UnityEngine.EventSystems.UIBehaviour and UnityEngine.UI.Graphic, Image and Text:
// UI components keeping their state (colour, sprite, string); nothing is drawn.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
