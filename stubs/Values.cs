// Stand-in for Unity's value types (UnityEngine): Vector2, Vector3, Quaternion, Color, and its
// Animator. Written for this project; it is not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Here == is the record's exact comparison, on Vector3 and Color too, whereas Unity's == on
    /// vectors and colours counts values within a tiny distance as equal.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
        public float sqrMagnitude => x * x + y * y;
        public Vector2 normalized => ((Vector3)this).normalized;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude < 1e-5f ? zero : this * (1 / magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);

        /// <summary>A critically damped spring that reaches the target in about smoothTime.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unity's SmoothDamp floors smoothTime at 0.0001 and never steps past the target; this
            // stub does neither.
            float omega = 2f / smoothTime, x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target;
            Vector3 pull = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - pull * omega) * decay;
            return target + (change + pull) * decay;
        }
    }

    /// <summary>Only the Euler angles are kept: the scripts turn sprites about z and read nothing back.</summary>
    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion Euler(float x, float y, float z) => new(new Vector3(x, y, z));
    }

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color white => new(1f, 1f, 1f);
        public static Color blue => new(0f, 0f, 1f);
        public static Color darkSlateBlue => new(72 / 255f, 61 / 255f, 139 / 255f);
    }

    /// <summary>Keeps the parameters and the state last played; it animates nothing.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new();
        readonly Dictionary<string, bool> bools = new();
        public int playedState;

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }

        public void Play(string stateName) => Play(StringToHash(stateName));
        public void Play(int stateNameHash) => playedState = stateNameHash;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }
}
