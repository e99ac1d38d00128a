// Stand-in for the extension methods of Unity.VisualScripting that the game calls: IsDestroyed and Color.ToHexString.
using UnityEngine;

namespace Unity.VisualScripting
{
    public static class VisualScriptingExtensions
    {
        // A null reference counts as destroyed too.
        public static bool IsDestroyed(this Object obj)
        {
            return ReferenceEquals(obj, null) || obj == null;
        }

        // RRGGBBAA in upper-case hex, each channel scaled to 0..255.
        public static string ToHexString(this Color color)
        {
            return ToHex(color.r) + ToHex(color.g) + ToHex(color.b) + ToHex(color.a);
        }

        private static string ToHex(float channel)
        {
            return Mathf.Clamp(Mathf.RoundToInt(channel * 255f), 0, 255).ToString("X2");
        }
    }
}
