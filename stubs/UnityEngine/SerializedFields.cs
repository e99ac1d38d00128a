// Part of the stand-in engine: which fields Unity would serialize, shared by Instantiate and the asset reader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public fields not marked NonSerialized, and [SerializeField] ones, of the type and its bases.</summary>
        public static FieldInfo[] Of(Type type)
        {
            if (cache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) list.Add(f);
                }
            }
            return cache[type] = list.ToArray();
        }

        public static FieldInfo Find(Type type, string name) => Of(type).FirstOrDefault(f => f.Name == name);

        public static bool IsSerializableClass(Type t) =>
            !t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);

        public static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>
        /// Here arrays and lists of arrays or lists count as serializable, and so does every
        /// struct; Unity serializes no nested containers and only serializes structs marked
        /// [Serializable] or its own built-in types.
        /// </summary>
        public static bool IsSerializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && IsSerializable(t.GetElementType())) || (IsList(t) && IsSerializable(t.GetGenericArguments()[0]))
            || IsSerializableClass(t);

        public static object New(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>As Unity's serializer does, a serialized list, array or [Serializable] object is never left null.</summary>
        public static void FillDefaults(object target)
        {
            foreach (var f in Of(target.GetType()))
            {
                Type t = f.FieldType;
                // Only the target's own fields are filled, one level deep, and a field of the
                // target's own type stays null; Unity also fills nested [Serializable] fields,
                // down to a depth limit.
                if (f.GetValue(target) == null && (t.IsArray || IsList(t) || IsSerializableClass(t)) && IsSerializable(t) && t != target.GetType())
                    f.SetValue(target, New(t));
            }
        }

        /// <summary>A deep copy of a serialized value; references to objects in the map are pointed at their copies.</summary>
        public static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list when IsList(value.GetType()):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsValueType || !IsSerializableClass(type)) return value;
            object copy = New(type);
            CopyFields(value, copy, map);
            return copy;
        }

        public static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in Of(source.GetType()))
                if (IsSerializable(f.FieldType)) f.SetValue(target, Copy(f.GetValue(source), map));
        }
    }
}
