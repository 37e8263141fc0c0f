// Stand-in for the Unity engine: value types, time, logging, the screen, renderers, audio and
// animation as plain state (no drawing or sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.0}, {y:0.0})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        /// <summary>Critically damped spring toward target, as the engine's SmoothDamp.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, this has no maxSpeed clamp and no check against
            // overshooting the target, and its step is always Time.deltaTime.
            float omega = 2f / Math.Max(0.0001f, smoothTime), dt = Time.deltaTime, x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            var change = current - target;
            var temp = (velocity + change * omega) * dt;
            velocity = (velocity - temp * omega) * exp;
            return target + (change + temp) * exp;
        }
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Matrix4x4
    {
        /// <summary>
        /// Keeps only the six Ortho arguments; no matrix elements are computed.
        /// </summary>
        public float left, right, bottom, top, near, far;
        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar) =>
            new Matrix4x4 { left = left, right = right, bottom = bottom, top = top, near = zNear, far = zFar };
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
    }

    public static class Time
    {
        /// <summary>The frame's step: game time runs ahead of the clock.</summary>
        public static float deltaTime = 0.02f;
        /// <summary>
        /// Grows by deltaTime once per Player.Frame, while Unity's deltaTime follows real frame
        /// time.
        /// </summary>
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static bool quiet;
        /// <summary>
        /// While quiet is set, Log and LogWarning print nothing; LogError always prints.
        /// </summary>
        public static void Log(object message) { if (!quiet) Player.Print("[log] " + message); }
        public static void LogError(object message) => Player.Print("[error] " + message);
        public static void LogWarning(object message) { if (!quiet) Player.Print("[warning] " + message); }
    }

    /// <summary>
    /// Fixed, writable sizes, while Unity's values are read-only and report the real screen.
    /// </summary>
    public static class Screen { public static int width = 1080; public static int height = 1920; }

    public static class Application
    {
        /// <summary>The device stand-in prints the address that would open.</summary>
        public static void OpenURL(string url) => Player.Print("[device] open " + url);
        public static bool isPlaying => true;
    }

    public static class SystemInfo
    {
        /// <summary>This device's id: a setting (DEVICE_ID), so two devices can play each other.</summary>
        public static string deviceUniqueIdentifier = Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-1";
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera, or null; this takes any Camera
        /// and creates one if none exists.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();
        public Matrix4x4 projectionMatrix;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public Material material = new Material();
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class MeshRenderer : Renderer { }
    public class ParticleSystem : Component { }

    public class TextMesh : Component { public string text = ""; }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object { public Texture2D mainTexture; }
    public enum TextureFormat { DXT1, RGBA32 }
    public class Texture2D : Object
    {
        public int width, height;
        public byte[] data = new byte[0];
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        Texture2D() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
        public AudioClip lastOneShot;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public string state = "";
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => triggers.Add(name);
        public void CrossFade(string stateName, float transitionDuration) => state = stateName;
    }
}
