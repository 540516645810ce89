// Stand-in for Unity's Random (UnityEngine), written from the game's callers: a seedable System.Random so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // Fixed default seed, so a run without InitState repeats too.
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * Value01();
        }

        // max is excluded; min == max gives min; max < min gives max + 1 .. min.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return generator.Next(min, max);
            }
            return generator.Next(max, min) + 1;
        }

        // Uniform in the ball of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 direction = onUnitSphere;
                float radius = MathF.Cbrt(Value01());
                return direction * radius;
            }
        }

        // Uniform on the sphere of radius 1.
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = 2f * Value01() - 1f;
                float angle = 2f * MathF.PI * Value01();
                float ring = MathF.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(ring * MathF.Cos(angle), ring * MathF.Sin(angle), z);
            }
        }

        // Uniform in the disc of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                float radius = MathF.Sqrt(Value01());
                float angle = 2f * MathF.PI * Value01();
                return new Vector2(radius * MathF.Cos(angle), radius * MathF.Sin(angle));
            }
        }

        // Uniformly distributed rotation.
        public static Quaternion rotation
        {
            get
            {
                float u1 = Value01();
                float u2 = 2f * MathF.PI * Value01();
                float u3 = 2f * MathF.PI * Value01();
                float a = MathF.Sqrt(1f - u1);
                float b = MathF.Sqrt(u1);
                return new Quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3));
            }
        }

        // 0..1 with both ends included, in steps of 2^-24.
        static float Value01()
        {
            return generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);
        }
    }
}
