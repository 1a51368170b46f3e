// Stand-in for UnityEngine.Object: the base of every engine object and asset (name, identity,
// Unity's null semantics after Destroy). The full engine surface grows around it in stubs/.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
