// Stand-in for UnityEngine's value types and math: Vector2, Vector3, Quaternion, Color, Mathf, Random.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float distance = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return distance <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Axis(float x, float y, float z, float degrees)
		{
			float half = degrees * Mathf.PI / 360f, s = Mathf.Sin(half);
			return new Quaternion(x * s, y * s, z * s, Mathf.Cos(half));
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static int FloorToInt(float f) { return (int)Math.Floor(f); }

		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		public static int Max(int a, int b) { return Math.Max(a, b); }

		public static float Abs(float f) { return Math.Abs(f); }

		public static float Sin(float f) { return (float)Math.Sin(f); }

		public static float Cos(float f) { return (float)Math.Cos(f); }

		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = t * t * (3f - 2f * t);
			return to * t + from * (1f - t);
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0 and reseeded by Engine.Reset, so the draws repeat from run to run, unlike
		/// Unity's generator, which is seeded differently each run.
		/// </summary>
		internal static System.Random _random = new System.Random(0);

		public static float value { get { return (float)_random.NextDouble(); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max) { return max > min ? _random.Next(min, max) : min; }
	}
}
