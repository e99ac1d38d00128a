// Part of the stand-in engine: Instantiate's copy of an object tree, as Unity clones a prefab or a scene object.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? placement)
        {
            var map = new Dictionary<Object, Object>();
            if (original is ScriptableObject asset)
            {
                var copy = ScriptableObject.CreateInstance(asset.GetType());
                SerializedFields.CopyFields(asset, copy, map);
                copy.name = asset.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) SerializedFields.CopyFields(c, pair.Value, map);
            Transform t = root.transform;
            if (parent != null)
            {
                Vector3 worldPosition = source.transform.position;
                Quaternion worldRotation = source.transform.rotation;
                t.parentValue = parent;
                parent.children.Add(t);
                if (worldPositionStays)
                {
                    t.position = worldPosition;
                    t.rotation = worldRotation;
                }
            }
            if (placement.HasValue)
            {
                t.position = placement.Value.position;
                t.rotation = placement.Value.rotation;
            }
            if (root.activeInHierarchy && (parent == null || !parent.gameObject.isAsset)) Host.Activate(root);
            return original is GameObject ? root : map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            go.SetActiveWithoutMessages(source.activeSelf);
            if (source.transform is RectTransform) go.UseRectTransform();
            map[source] = go;
            foreach (var c in source.components)
            {
                if (c is Transform)
                {
                    map[c] = go.transform;
                    continue;
                }
                var copy = (Component)SerializedFields.New(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentValue = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }
    }
}
