// Stand-in for Control Freak 2's CF2Input: the touch controls' axes and buttons, which the host sets
// as the device would. GetButtonDown is true only in the frame the button went down.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();

        static CF2Input() { Engine.reset += () => { axes.Clear(); downFrame.Clear(); }; }

        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

        public static bool GetButton(string name) { return downFrame.ContainsKey(name); }

        public static bool GetButtonDown(string name) { return downFrame.TryGetValue(name, out int f) && f == Time.frameCount; }

        /// <summary>Stand-in only (the touch screen): moves an axis.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>Stand-in only (the touch screen): presses or releases a button before the next frame.</summary>
        public static void SetButton(string name, bool pressed)
        {
            if (!pressed) downFrame.Remove(name);
            else if (!downFrame.ContainsKey(name)) downFrame[name] = Time.frameCount + 1;
        }
    }
}
