// Part of the stand-in engine: reads an asset file of Resources/ (a prefab's object tree or a ScriptableObject), as DESIGN.md lays out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetReader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Read(string json, string path)
        {
            using var document = JsonDocument.Parse(json);
            JsonElement rootElement = document.RootElement;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (rootElement.TryGetProperty("type", out var typeName) && !rootElement.TryGetProperty("components", out _))
            {
                var asset = ScriptableObject.CreateInstance(FindType(typeName.GetString()));
                asset.name = name;
                SetMembers(asset, rootElement, null);
                SerializedFields.FillDefaults(asset);
                return asset;
            }
            var created = new List<(Component, JsonElement)>();
            GameObject root = Build(rootElement, null, created);
            if (!rootElement.TryGetProperty("name", out _)) root.name = name;
            foreach (var (component, element) in created)
            {
                SetMembers(component, element, root);
                SerializedFields.FillDefaults(component);
            }
            return root;
        }

        private static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> created)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
            if (e.TryGetProperty("active", out var active)) go.SetActiveWithoutMessages(active.GetBoolean());
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("rect", out var rect) && rect.GetBoolean()) go.UseRectTransform();
            if (parent != null)
            {
                go.transform.parentValue = parent;
                parent.children.Add(go.transform);
            }
            if (e.TryGetProperty("components", out var components))
            {
                foreach (var c in components.EnumerateArray())
                {
                    Type type = FindType(c.GetProperty("type").GetString());
                    Component existing = go.components.FirstOrDefault(x => x.GetType() == type && created.All(k => k.Item1 != x));
                    created.Add((existing ?? go.AddComponent(type, false), c));
                }
            }
            Transform t = go.transform;
            if (e.TryGetProperty("position", out var position)) t.localPosition = (Vector3)Convert(position, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out var rotation)) t.localRotation = Quaternion.Euler((Vector3)Convert(rotation, typeof(Vector3), null));
            if (e.TryGetProperty("scale", out var scale)) t.localScale = (Vector3)Convert(scale, typeof(Vector3), null);
            if (e.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray()) Build(child, t, created);
            return go;
        }

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var found)) return found;
            try { System.Reflection.Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(x => x != null); }
            }).Where(x => typeof(Object).IsAssignableFrom(x)).ToList();
            found = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name);
            return types[name] = found ?? throw new ArgumentException("Unknown asset type: " + name);
        }

        private static void SetMembers(object target, JsonElement e, GameObject root)
        {
            foreach (var p in e.EnumerateObject())
            {
                if (p.Name == "type") continue;
                Type type = target.GetType();
                FieldInfo field = SerializedFields.Find(type, p.Name);
                if (field != null)
                {
                    field.SetValue(target, Convert(p.Value, field.FieldType, root));
                    continue;
                }
                // Unity's serializer writes only serialized fields and skips data for members it
                // does not know. Here a public writable property is also set, and any other name
                // throws.
                PropertyInfo property = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (property == null || !property.CanWrite) throw new ArgumentException("No serialized member " + p.Name + " on " + type.Name);
                property.SetValue(target, Convert(p.Value, property.PropertyType, root));
            }
        }

        private static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return Resolve(v.GetString(), t, root);
            if (t == typeof(string)) return v.GetString();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return JsonSerializer.Deserialize(v.GetRawText(), t);
            if (t.IsArray || SerializedFields.IsList(t))
            {
                Type itemType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = v.EnumerateArray().Select(x => Convert(x, itemType, root)).ToList();
                if (t.IsArray)
                {
                    var array = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            object value = SerializedFields.New(t);
            SetMembers(value, v, root);
            if (!t.IsValueType) SerializedFields.FillDefaults(value);
            return value;
        }

        /// <summary>"res:path" is another asset (a blank one for missing art); any other string is a path inside this file.</summary>
        private static object Resolve(string reference, Type t, GameObject root)
        {
            Object target;
            if (reference.StartsWith("res:"))
            {
                string path = reference.Substring(4);
                target = Resources.Load(path, typeof(Object));
                if (target == null)
                {
                    // Unity loads a reference to a missing asset as null. Here a missing
                    // component, GameObject or ScriptableObject throws, and any other type gets a
                    // blank object named by its path.
                    if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || typeof(ScriptableObject).IsAssignableFrom(t))
                        throw new ArgumentException("Missing asset " + path);
                    target = (Object)Activator.CreateInstance(t);
                    target.name = path;
                    return target;
                }
            }
            else
            {
                Transform current = root.transform;
                if (reference != "")
                {
                    foreach (var segment in reference.Split('/'))
                    {
                        string name = segment;
                        int index = 0;
                        int bracket = segment.LastIndexOf('[');
                        if (bracket > 0 && segment.EndsWith("]")) { name = segment.Substring(0, bracket); index = int.Parse(segment.Substring(bracket + 1, segment.Length - bracket - 2)); }
                        current = current.children.Where(c => c.name == name).ElementAtOrDefault(index)
                            ?? throw new ArgumentException("No object " + reference + " in " + root.name);
                    }
                }
                target = current.gameObject;
            }
            if (target is GameObject go && typeof(Component).IsAssignableFrom(t))
                return go.GetComponent(t) ?? throw new ArgumentException("No " + t.Name + " on " + go.name);
            return target;
        }
    }
}
