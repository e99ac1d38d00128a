// Stand-in for UnityEngine.ScriptableObject: a data asset, read from Resources/<path>.json.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            // Neither Awake nor OnEnable is called on the new instance here, unlike Unity's
            // CreateInstance.
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedFields.FillDefaults(instance);
            return instance;
        }
    }
}
