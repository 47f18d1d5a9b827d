// Stand-in for the Unity engine: vectors, rotations, matrices, colours, Time, Random, Application and
// Resources. The math is handed on to System.Numerics.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => ((N.Vector3)this).Length();
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Math.Clamp(t, 0, 1));
        public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
        public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
        public static Vector3 operator /(Vector3 a, float d) => (N.Vector3)a / d;
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => N.Quaternion.Identity;

        /// <summary>Turns +z to forward with +y up; a zero vector gives identity.</summary>
        public static Quaternion LookRotation(Vector3 forward) => forward.magnitude < 1e-5f ? identity
            : N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -(N.Vector3)forward, N.Vector3.UnitY));

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a, b, Math.Clamp(t, 0, 1));
        public static Quaternion Inverse(Quaternion q) => N.Quaternion.Inverse(q);

        /// <summary>Degrees; z first, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180);

        public static Quaternion operator *(Quaternion a, Quaternion b) => N.Quaternion.Multiply(a, b);
        public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q);
        public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
    }

    public struct Matrix4x4
    {
        internal N.Matrix4x4 m;

        public Vector3 MultiplyPoint(Vector3 point) => N.Vector3.Transform(point, m);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
    }

    public static class Time
    {
        /// <summary>deltaTime is the frame's length times timeScale; time adds it up.</summary>
        public static float time, deltaTime, timeScale = 1;
        public static int frameCount;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        internal static Dictionary<int, Action> levels = new Dictionary<int, Action>();

        /// <summary>While a level is built, Awake is held back here, as a scene file is read whole.</summary>
        internal static List<MonoBehaviour> held;

        /// <summary>Destroys every object and runs the level builder that the host registered.</summary>
        public static void LoadLevel(int index)
        {
            foreach (var g in GameObject.all.ToArray())
                if (g.transform.parent == null)
                    Object.Destroy(g);
            var woken = held = new List<MonoBehaviour>();
            levels[index]();
            held = null;
            foreach (var m in woken)
                if (m && m.gameObject.activeInHierarchy)
                    m.Activate();
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        /// <summary>A prefab the host registered under the path, else null.</summary>
        public static T Load<T>(string path) where T : Object => prefabs.TryGetValue(path, out var o) ? o as T : null;
    }
}
