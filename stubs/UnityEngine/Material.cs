// Stand-in for UnityEngine.Material: keeps texture offsets by property name.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Made here with no arguments and no shader; Unity's Material constructors need a shader or
    /// another material.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value)
        {
            textureOffsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return textureOffsets.TryGetValue(name, out var value) ? value : Vector2.zero;
        }
    }
}
