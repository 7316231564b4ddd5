// Stand-in for the Unity engine (UnityEngine): vectors, time, random numbers, logging and input,
// with only the members that the game's scripts and the example host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2 normalized => ((Vector3)this).normalized;

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3 normalized
        {
            get
            {
                var length = MathF.Sqrt(x * x + y * y + z * z);
                return length > 1e-5f ? new Vector3(x / length, y / length, z / length) : new Vector3();
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        /// <summary>Engine.FrameTime times timeScale, set at the start of each frame.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode
    {
        W, A, S, D, Space, UpArrow, DownArrow, LeftArrow, RightArrow, RightControl, RightAlt, Joystick1Button0
    }

    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>(), _heldLastFrame = new HashSet<KeyCode>();
        private static Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _heldLastFrame.Contains(key) && !_held.Contains(key);
        public static bool anyKeyDown => _held.Any(key => !_heldLastFrame.Contains(key));
        /// <summary>
        /// An axis name that was never set gives 0 in this stub, unlike Unity, which throws for a
        /// name not defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => _axes.GetValueOrDefault(axisName);

        /// <summary>No gamepad is attached here.</summary>
        public static string[] GetJoystickNames() => new string[0];

        /// <summary>For the host: the keys held and the axis values for the next frame.</summary>
        public static void Hold(IEnumerable<KeyCode> keys, Dictionary<string, float> axes)
        {
            _heldLastFrame = _held;
            _held = new HashSet<KeyCode>(keys);
            _axes = axes;
        }
    }
}
