// Stands in for UnityEngine.Input, KeyCode, Camera and Screen (an orthographic camera on a 1920x1080 screen).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// A subset of Unity's KeyCode members, each with Unity's number.
        /// </summary>
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    // What the host queued, latched at the start of each frame.
    internal static class InputState
    {
        internal static Vector3 mousePosition;
        internal static Vector2 pointerWorld;
        internal static bool downQueued, upQueued, mouseDown, mouseHeld, mouseUp;
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), holding = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Latch()
        {
            mouseDown = mouseUp = false;
            if (downQueued)
            {
                downQueued = false;
                mouseDown = mouseHeld = true;
            }
            else if (upQueued)
            {
                upQueued = false;
                mouseUp = mouseHeld;
                mouseHeld = false;
            }
            var now = new HashSet<KeyCode>(holding.Concat(pressed));
            down = new HashSet<KeyCode>(pressed.Concat(holding.Where(k => !held.Contains(k))));
            up = new HashSet<KeyCode>(held.Where(k => !now.Contains(k)));
            held = now;
            pressed.Clear();
        }

        internal static void Clear()
        {
            mousePosition = Vector3.zero;
            pointerWorld = Vector2.zero;
            downQueued = upQueued = mouseDown = mouseHeld = mouseUp = false;
            pressed.Clear();
            holding.Clear();
            held.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition => InputState.mousePosition;
        /// <summary>
        /// Only button 0 is tracked, so the right and middle buttons always read false, where Unity
        /// reports them.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && InputState.mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && InputState.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && InputState.mouseUp;
        public static bool GetKey(KeyCode key) => InputState.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => InputState.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => InputState.up.Contains(key);
        /// <summary>
        /// An axis the host never set reads 0 here, where Unity throws for an axis not set up in
        /// its Input settings.
        /// </summary>
        public static float GetAxis(string axisName) => InputState.axes.TryGetValue(axisName, out var v) ? v : 0f;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Orthographic by default, whereas a camera added in Unity starts as a perspective camera.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged MainCamera; made at (0,0,-10) when there is none.</summary>
        public static Camera main
        {
            get
            {
                // Unity returns null when no such camera exists instead of making one.
                var cam = World.components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
                if (cam != null)
                    return cam;
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                go.transform.position = new Vector3(0f, 0f, -10f);
                return go.AddComponent<Camera>();
            }
        }

        // Orthographic, looking down +z: the screen's height spans 2 * orthographicSize world units; z is the distance from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel, c.y + (position.y - Screen.height / 2f) * unitsPerPixel, c.z + position.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = WorldToScreenPoint(position);
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            var c = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - c.x) * pixelsPerUnit, Screen.height / 2f + (position.y - c.y) * pixelsPerUnit, position.z - c.z);
        }
    }
}
