// Plain stand-in of the Unity engine (its old API): values, settings, time and input. The host sets the
// screen, the device's orientation and, through the frame step, each frame's touches and keys.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public static readonly Vector2 zero = new Vector2(0, 0);
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        /// <summary>
        /// Both parts are compared exactly here. Unity's Vector2 == also counts two vectors as
        /// equal when the squared length of their difference is below about 1e-10, so nearly equal
        /// floats are equal there but not here.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override bool Equals(object o) { return o is Vector2 v && v == this; }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color black = new Color { a = 1 };
        public static readonly Color red = new Color { r = 1, a = 1 };
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
        public static float Round(float f) { return MathF.Round(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Tan(float f) { return MathF.Tan(f); }
        public static float Atan(float f) { return MathF.Atan(f); }
        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Cos(float f) { return MathF.Cos(f); }
    }

    public static class Screen
    {
        /// <summary>
        /// The host can set these here to pick the screen size; in Unity both are read-only.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public enum QualityLevel { Fastest, Simple }
    public static class QualitySettings { public static QualityLevel currentLevel; }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum ScreenOrientation { LandscapeLeft }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
    public enum SystemLanguage { English, Russian }

    public struct Touch
    {
        public int fingerId, tapCount;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static KeyCode[] keys = new KeyCode[0];
        public static DeviceOrientation deviceOrientation { get; set; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(keys, key) >= 0; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
    }

    public static class Application
    {
        // The device's language, from the LANG environment variable: ru… is Russian.
        public static SystemLanguage systemLanguage
        {
            get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English; }
        }

        // The scene asked for; the host loads it and clears this.
        public static string levelToLoad;
        public static void LoadLevel(string name) { levelToLoad = name; }
    }
}
