// Stand-in for UnityEngine.JsonUtility: the public fields of a plain object to and from JSON,
// through System.Text.Json.
using System;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty)
        {
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty };
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, Options(false));
        }
    }
}
