// Stand-in for UnityEngine.Resources: loads Resources/<path>.json, a prefab (an object tree) or a ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static string root;

        /// <summary>The folder that holds the assets; found upwards from the working folder and the program's folder unless set.</summary>
        public static string RootPath
        {
            get => root ??= FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
            set => root = value;
        }

        private static string FindRoot(string start)
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out var asset))
            {
                // Only <path>.json under the one root folder is read, while Unity's Resources.Load
                // searches every Resources folder of the project.
                string file = Path.Combine(RootPath ?? "", path + ".json");
                if (!File.Exists(file)) return null;
                asset = AssetReader.Read(File.ReadAllText(file), path);
                cache[path] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static void ClearCache() => cache.Clear();
    }
}
