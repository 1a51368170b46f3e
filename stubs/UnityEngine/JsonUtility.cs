// Stand-in for UnityEngine.JsonUtility: the public fields of a plain object to and from JSON,
// through System.Text.Json.
using System;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written and read too, and private [SerializeField] fields are not,
        /// unlike Unity's JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Compact);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, Compact);
        }
    }
}
