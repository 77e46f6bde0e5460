// Stand-in for the game engine's value types, time, input, logging, saved settings and resources:
// only the members that the project calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        public static Vector3 operator *(Vector3 v, float f)
        {
            return new Vector3(v.x * f, v.y * f, v.z * f);
        }
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        /// <summary>The rotation by euler's angles in degrees: about z, then x, then y.</summary>
        public static Quaternion Euler(Vector3 euler)
        {
            double half = Math.PI / 360.0;
            double cx = Math.Cos(euler.x * half), sx = Math.Sin(euler.x * half);
            double cy = Math.Cos(euler.y * half), sy = Math.Sin(euler.y * half);
            double cz = Math.Cos(euler.z * half), sz = Math.Sin(euler.z * half);
            return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
        }

        /// <summary>Interpolates from a to b along the shorter way by t, clamped to 0..1, and normalizes.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }
    }

    public record struct Color(float r, float g, float b, float a);

    public enum RenderMode
    {
        ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace
    }

    /// <summary>
    /// KeyCode lists only the letters, numbered from 0, whereas Unity's KeyCode has many more keys
    /// and gives A the value 97.
    /// </summary>
    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public static class Time
    {
        public static float timeScale = 1f;

        /// <summary>The last frame's length times timeScale.</summary>
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Whether the key was pressed for this frame.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes the message to standard output only, where Unity sends it to the editor Console
        /// and the player log.
        /// </summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>Saved settings, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue)
        {
            return strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            strings[key] = value;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The prefab Resources/name.layout beside the program: its root's T, outside the scene and
        /// not woken.
        /// </summary>
        public static T Load<T>(string name) where T : Component
        {
            // A missing layout file throws here, where Unity's Resources.Load returns null for an
            // asset it cannot find.
            return Engine.Read(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".layout"))[0].GetComponent<T>();
        }
    }
}
