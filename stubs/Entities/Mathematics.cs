// Stand-in for Unity.Mathematics: float3, float4, float4x4, quaternion, math and the seeded
// Random struct, with the members the game calls and its conversions to and from UnityEngine.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    [Serializable]
    public struct float3
    {
        public float x, y, z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector3(float3 v) => new Vector3(v.x, v.y, v.z);
        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);
        public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator *(float3 a, float d) => new float3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Prints in Vector3's format, such as (1.0, 2.0, 3.0), where Unity.Mathematics prints
        /// float3(1f, 2f, 3f).
        /// </summary>
        public override string ToString() => ((Vector3)this).ToString();
    }

    [Serializable]
    public struct float4
    {
        public float x, y, z, w;

        public float4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public float3 xyz => new float3(x, y, z);
    }

    /// <summary>Column-major, as Unity.Mathematics.</summary>
    [Serializable]
    public struct float4x4
    {
        public float4 c0, c1, c2, c3;

        public float4x4(float4 c0, float4 c1, float4 c2, float4 c3)
        {
            this.c0 = c0;
            this.c1 = c1;
            this.c2 = c2;
            this.c3 = c3;
        }

        /// <summary>Rotation then translation.</summary>
        public float4x4(quaternion rotation, float3 translation)
        {
            var q = rotation.value;
            float x = q.x, y = q.y, z = q.z, w = q.w;
            c0 = new float4(1 - 2 * (y * y + z * z), 2 * (x * y + w * z), 2 * (x * z - w * y), 0);
            c1 = new float4(2 * (x * y - w * z), 1 - 2 * (x * x + z * z), 2 * (y * z + w * x), 0);
            c2 = new float4(2 * (x * z + w * y), 2 * (y * z - w * x), 1 - 2 * (x * x + y * y), 0);
            c3 = new float4(translation.x, translation.y, translation.z, 1);
        }

        internal float this[int row, int column]
        {
            get
            {
                var c = column == 0 ? c0 : column == 1 ? c1 : column == 2 ? c2 : c3;
                return row == 0 ? c.x : row == 1 ? c.y : row == 2 ? c.z : c.w;
            }
        }
    }

    [Serializable]
    public struct quaternion
    {
        public float4 value;

        public quaternion(float x, float y, float z, float w) => value = new float4(x, y, z, w);

        /// <summary>The rotation part of a transform matrix.</summary>
        public quaternion(float4x4 m)
        {
            var trace = m[0, 0] + m[1, 1] + m[2, 2];
            if (trace > 0)
            {
                var s = (float)Math.Sqrt(trace + 1) * 2;
                value = new float4((m[2, 1] - m[1, 2]) / s, (m[0, 2] - m[2, 0]) / s, (m[1, 0] - m[0, 1]) / s, s / 4);
            }
            else if (m[0, 0] > m[1, 1] && m[0, 0] > m[2, 2])
            {
                var s = (float)Math.Sqrt(1 + m[0, 0] - m[1, 1] - m[2, 2]) * 2;
                value = new float4(s / 4, (m[0, 1] + m[1, 0]) / s, (m[0, 2] + m[2, 0]) / s, (m[2, 1] - m[1, 2]) / s);
            }
            else if (m[1, 1] > m[2, 2])
            {
                var s = (float)Math.Sqrt(1 + m[1, 1] - m[0, 0] - m[2, 2]) * 2;
                value = new float4((m[0, 1] + m[1, 0]) / s, s / 4, (m[1, 2] + m[2, 1]) / s, (m[0, 2] - m[2, 0]) / s);
            }
            else
            {
                var s = (float)Math.Sqrt(1 + m[2, 2] - m[0, 0] - m[1, 1]) * 2;
                value = new float4((m[0, 2] + m[2, 0]) / s, (m[1, 2] + m[2, 1]) / s, s / 4, (m[1, 0] - m[0, 1]) / s);
            }
        }

        public static quaternion identity => new quaternion(0, 0, 0, 1);

        /// <summary>Angle in radians.</summary>
        public static quaternion AxisAngle(float3 axis, float angle) => Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);

        public static implicit operator quaternion(Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(quaternion q) => new Quaternion(q.value.x, q.value.y, q.value.z, q.value.w);
    }

    public static class math
    {
        public static quaternion mul(quaternion a, quaternion b) => (Quaternion)a * (Quaternion)b;

        /// <summary>Unit length, or identity where q is (close to) zero.</summary>
        public static quaternion normalizesafe(quaternion q)
        {
            var v = q.value;
            var length = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z + v.w * v.w);
            // Any length below 1e-6 gives identity here; Unity.Mathematics falls back only when
            // the squared length is at or below the smallest normal float, so it still normalizes
            // much shorter quaternions.
            return length < 1e-6f ? quaternion.identity : new quaternion(v.x / length, v.y / length, v.z / length, v.w / length);
        }

        public static float4x4 mul(float4x4 a, float4x4 b) => new float4x4(mul(a, b.c0), mul(a, b.c1), mul(a, b.c2), mul(a, b.c3));

        public static float4 mul(float4x4 a, float4 b) => new float4(
            a.c0.x * b.x + a.c1.x * b.y + a.c2.x * b.z + a.c3.x * b.w,
            a.c0.y * b.x + a.c1.y * b.y + a.c2.y * b.z + a.c3.y * b.w,
            a.c0.z * b.x + a.c1.z * b.y + a.c2.z * b.z + a.c3.z * b.w,
            a.c0.w * b.x + a.c1.w * b.y + a.c2.w * b.z + a.c3.w * b.w);
    }

    /// <summary>A seeded xorshift generator; a zero seed is refused.</summary>
    public struct Random
    {
        public uint state;

        public Random(uint seed)
        {
            if (seed == 0) throw new ArgumentException("Random seed must be non-zero", nameof(seed));
            state = seed;
        }

        private uint NextState()
        {
            var t = state;
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;
            return t;
        }

        /// <summary>In [0, max).</summary>
        public int NextInt(int max) => (int)((ulong)NextState() * (ulong)max >> 32);
    }
}
