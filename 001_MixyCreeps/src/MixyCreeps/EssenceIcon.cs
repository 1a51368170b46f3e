/*
 * Empty MonoBehaviour with no fields or methods; attaching it adds no behaviour.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class EssenceIcon : MonoBehaviour
    {
        
    }
}
