/*
 * Empty ScriptableObject subclass; it declares no members of its own.
 */
using UnityEngine;

namespace MixyCreeps
{
    public class AutoSavedScriptableObject : ScriptableObject
    {


    }
}
