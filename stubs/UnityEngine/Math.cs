// Stand-in for the Unity engine's value types and maths helpers (Vector2, Vector3, Quaternion,
// Color, Mathf, Random): only the members that the game's scripts and the start call.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }

        public static Vector3 operator /(Vector3 v, float d)
        {
            return new Vector3(v.x / d, v.y / d, v.z / d);
        }

        /// <summary>
        /// As in Unity, vectors closer than 1e-5 are equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 v && this == v;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// The stub struct has no components, unlike Unity's identity, which is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static float Lerp(float a, float b, float t)
        {
            t = System.Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            // A seed gives System.Random's sequence here, not the numbers Unity's generator gives
            // for the same seed.
            _random = new System.Random(seed);
        }

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return _random.Next(min, max);
        }

        /// <summary>
        /// max is included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)_random.NextDouble() * (max - min);
        }
    }
}
