// Stand-in for UnityEngine.Input: mouse, keys, virtual buttons and axes as the start feeds them through Host.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<int> mouseHeld = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button) => mouseHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => mouseUp.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// An unknown button name gives false and an unknown axis name 0 in this stub, unlike
        /// Unity, which throws for names not set up in the input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;

        /// <summary>Presses last one frame: they are cleared at the end of each frame.</summary>
        internal static void EndFrame()
        {
            mouseDown.Clear();
            mouseUp.Clear();
            keysDown.Clear();
            buttonsDown.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            mouseHeld.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
