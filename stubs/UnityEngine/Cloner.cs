// Stand-in for the engine's Instantiate: clones a GameObject tree (or a component's GameObject, or
// an asset), copying the fields the engine serializes - public or [SerializeField], not
// [NonSerialized] or readonly, of serializable types - with references into the cloned tree
// pointed at the clones. Built-in components copy their whole state. The clone wakes once placed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)New(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform._parent = parent;
                parent.children.Add(root.transform);
                if (worldPositionStays && placement == null)
                {
                    root.transform.position = source.transform.position;
                    root.transform.rotation = source.transform.rotation;
                }
            }
            else root.ownScene = SceneData.ForNewObject();
            if (placement != null)
            {
                root.transform.position = placement.Value.position;
                root.transform.rotation = placement.Value.rotation;
            }
            PlayerLoop.Transition(root, false);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            Type[] transformType = source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            int depth = SceneManager.prefabDepth;
            SceneManager.prefabDepth = 1;
            var copy = new GameObject(source.name, transformType);
            SceneManager.prefabDepth = depth;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform._parent = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var clone = (Component)New(c.GetType());
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object New(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static bool IsEngineType(Type t) { return t.Assembly == engine; }

        /// <summary>Copies the serialized fields of one object onto another of the same type.</summary>
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
                    if (t == typeof(Object)) continue;
                    if (!IsEngineType(t) && !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (!IsEngineType(t) && !Serializable(f.FieldType)) continue;
                    f.SetValue(target, CloneValue(f.GetValue(source), map));
                }
            }
        }

        static bool Serializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            // Arrays of arrays and lists of lists count as serializable here, so such fields are
            // copied, while Unity does not serialize jagged arrays or nested containers and does
            // not copy them.
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            return IsEngineType(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class type stays null in the clone here, whereas
            // Unity's serializer gives the clone a new instance of that class.
            if (value == null) return null;
            Type type = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CloneValue(item, map));
                return list;
            }
            if (type.IsValueType && IsEngineType(type)) return value;
            if (!IsEngineType(type) && !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            // Nested [Serializable] objects are copied to any depth here, whereas Unity's
            // serializer stops after ten levels of nesting.
            object clone = New(type);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
