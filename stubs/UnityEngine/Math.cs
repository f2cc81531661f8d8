// A plain stand-in for the Unity engine: its value types and random numbers.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3(0, 0, 1);
		internal System.Numerics.Vector3 N => new System.Numerics.Vector3(x, y, z);
		public float magnitude => N.Length();
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		internal Quaternion(System.Numerics.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
		System.Numerics.Quaternion N => new System.Numerics.Quaternion(x, y, z, w);
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		const float Degrees = 180 / MathF.PI;

		// Z first, then X, then Y.
		public static Quaternion Euler(Vector3 e) => new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(e.y / Degrees, e.x / Degrees, e.z / Degrees));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.N * b.N);

		public Vector3 eulerAngles {
			get {
				float sinZ = 2 * (w * z + x * y), cosZ = 1 - 2 * (x * x + z * z);
				return new Vector3(
					Angle(MathF.Atan2(2 * (w * x - y * z), MathF.Sqrt(sinZ * sinZ + cosZ * cosZ))),
					Angle(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
					Angle(MathF.Atan2(sinZ, cosZ)));
			}
		}

		static float Angle(float radians) => (radians * Degrees + 360) % 360;
	}

	public static class Mathf {
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned, unlike Unity, whose float
		/// Range includes max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1);
				return v;
			}
		}
	}
}
