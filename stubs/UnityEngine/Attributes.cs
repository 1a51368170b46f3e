// Stand-ins for the UnityEngine attributes the game puts on its classes, fields and methods
// (inspector and serialization hints). They carry their arguments and change nothing.
using System;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    public class RequireComponent : Attribute
    {
        public readonly Type requiredComponent;
        /// <summary>
        /// Only one required type can be given here, unlike Unity, whose RequireComponent also has
        /// constructors taking two or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { this.requiredComponent = requiredComponent; }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
