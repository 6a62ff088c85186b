// Stand-in for Unity's serialization of fields (Unity engine, not available outside Unity): copies serialized fields on Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedData
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly object Skip = new object();
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static object Create(Type p_type) =>
            p_type.IsValueType || p_type.GetConstructor(Members & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null
                ? Activator.CreateInstance(p_type, true)
                : RuntimeHelpers.GetUninitializedObject(p_type);

        internal static void CopyFields(object p_source, object p_target, Dictionary<Object, Object> p_map)
        {
            Type type = p_source.GetType();
            if (!_fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type current = type; current != typeof(Object) && current != typeof(Component) && current != null; current = current.BaseType)
                {
                    list.AddRange(current.GetFields(Members).Where(p_field => !p_field.IsInitOnly && (p_field.IsPublic || p_field.IsDefined(typeof(SerializeField)))
                        && !p_field.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(p_field.FieldType)));
                }

                _fields[type] = fields = list.ToArray();
            }

            foreach (FieldInfo field in fields)
            {
                object value = Copy(field.GetValue(p_source), p_map);
                if (value != Skip)
                {
                    field.SetValue(p_target, value);
                }
            }
        }

        private static object Copy(object p_value, Dictionary<Object, Object> p_map)
        {
            Type type = p_value?.GetType();
            if (p_value is Object unityObject)
            {
                return p_map.TryGetValue(unityObject, out Object copy) ? copy : unityObject;
            }

            // A list or array whose elements are of a non-serializable class is copied here with
            // null elements, whereas Unity does not serialize such a field at all.
            if (p_value is IList list && (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                IList copy = type.IsArray ? Array.CreateInstance(type.GetElementType(), list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    object element = Copy(list[i], p_map);
                    element = element == Skip ? null : element;
                    if (type.IsArray)
                    {
                        copy[i] = element;
                    }
                    else
                    {
                        copy.Add(element);
                    }
                }

                return copy;
            }

            if (p_value == null || p_value is string || type.IsValueType)
            {
                return p_value;
            }

            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace?.StartsWith("System") == true)
            {
                return Skip;
            }

            // The copy takes the value's runtime type and recurses with no depth limit, whereas
            // Unity's serializer uses the field's declared type and stops after ten nested levels.
            object instance = Create(type);
            CopyFields(p_value, instance, p_map);
            return instance;
        }
    }
}
