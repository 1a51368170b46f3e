/*
 * GameObject helper: the component of a type already on the object, or a new one added.
 */
using UnityEngine;

namespace MixyCreeps
{
    public static class GameObjectExtension
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}
