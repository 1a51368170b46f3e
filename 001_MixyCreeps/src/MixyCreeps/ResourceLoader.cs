/*
 * Calls the given action with this component straight away, on the caller's thread.
 */
using System;
using UnityEngine;

namespace MixyCreeps
{
    public class ResourceLoader : MonoBehaviour
    {
        public void Load(Action<ResourceLoader> action)
        {
            action.Invoke(this);
        }
    }
}
