// Stand-in for the Unity engine's maths types (UnityEngine): vectors, quaternions, colours,
// layer masks and Random, with only the members the game and the host call.
using System;

namespace UnityEngine
{
    public struct Vector2Int
    {
        public int x;
        public int y;

        public Vector2Int(int _x, int _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2Int operator +(Vector2Int _a, Vector2Int _b) => new Vector2Int(_a.x + _b.x, _a.y + _b.y);
        public static bool operator ==(Vector2Int _a, Vector2Int _b) => _a.x == _b.x && _a.y == _b.y;
        public static bool operator !=(Vector2Int _a, Vector2Int _b) => !(_a == _b);
        public override bool Equals(object _other) => _other is Vector2Int v && v == this;
        public override int GetHashCode() => x * 397 ^ y;
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3Int
    {
        public int x;
        public int y;
        public int z;

        public Vector3Int(int _x, int _y, int _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator -(Vector3 _a) => new Vector3(-_a.x, -_a.y, -_a.z);
        public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        public static Vector3 operator *(float _d, Vector3 _a) => _a * _d;
        public static Vector3 operator /(Vector3 _a, float _d) => new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);

        public static float Dot(Vector3 _a, Vector3 _b) => _a.x * _b.x + _a.y * _b.y + _a.z * _b.z;
        public static Vector3 Cross(Vector3 _a, Vector3 _b) => new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
        public static float Distance(Vector3 _a, Vector3 _b) => (_a - _b).magnitude;
        public static Vector3 Scale(Vector3 _a, Vector3 _b) => new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion _a, Quaternion _b) => new Quaternion(
            _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
            _a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
            _a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
            _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            var u = new Vector3(_q.x, _q.y, _q.z);
            var t = 2f * Vector3.Cross(u, _v);
            return _v + _q.w * t + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion _q) => new Quaternion(-_q.x, -_q.y, -_q.z, _q.w);

        public static Quaternion AngleAxis(float _angle, Vector3 _axis)
        {
            double half = _angle * Math.PI / 360.0;
            var a = _axis.normalized * (float)Math.Sin(half);
            return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
        }

        /// <summary>Unity's order: z around Z, then x around X, then y around Y.</summary>
        public static Quaternion Euler(float _x, float _y, float _z) =>
            AngleAxis(_y, Vector3.up) * AngleAxis(_x, Vector3.right) * AngleAxis(_z, Vector3.forward);

        public static Quaternion Euler(Vector3 _euler) => Euler(_euler.x, _euler.y, _euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2 * (y * z - w * x);
                double m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                double ax = Math.Asin(Math.Clamp(-m12, -1, 1)), ay = Math.Atan2(m02, m22), az = Math.Atan2(m10, m11);
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
        }

        static float Degrees(double _radians)
        {
            double d = _radians * 180.0 / Math.PI % 360.0;
            return (float)(d < 0 ? d + 360.0 : d);
        }

        public static Quaternion LookRotation(Vector3 _forward)
        {
            var f = _forward.normalized;
            var r = Vector3.Cross(Vector3.up, f);
            r = r.sqrMagnitude < 1e-8f ? Vector3.Cross(Vector3.forward, f).normalized : r.normalized;
            var u = Vector3.Cross(f, r);
            // Columns r, u, f form the rotation matrix.
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4f);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
                return new Quaternion(s / 4f, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
                return new Quaternion((u.x + r.y) / s, s / 4f, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float s2 = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
            return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, s2 / 4f, (r.y - u.x) / s2);
        }
    }

    public static class Mathf
    {
        public static int Abs(int _value) => Math.Abs(_value);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a = 1f)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask _mask) => _mask.value;
        public static implicit operator LayerMask(int _value) => new LayerMask { value = _value };
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 when the class is first used, so every run draws the same numbers until
        /// InitState is called; Unity seeds its generator differently at each start.
        /// </summary>
        static System.Random generator = new System.Random(0);

        public static void InitState(int _seed) => generator = new System.Random(_seed);
        public static int Range(int _min, int _max) => _max <= _min ? _min : generator.Next(_min, _max);
        /// <summary>
        /// NextDouble never returns 1, so this never reaches _max and value never reaches 1 here,
        /// whereas Unity's float Range and value can both return their maximum.
        /// </summary>
        public static float Range(float _min, float _max) => _min + (float)generator.NextDouble() * (_max - _min);
        public static float value => (float)generator.NextDouble();
    }
}
