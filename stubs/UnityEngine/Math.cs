// Stand-in for the Unity engine: vectors, rotations and colours.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			float cx = MathF.Cos(euler.x * MathF.PI / 360), sx = MathF.Sin(euler.x * MathF.PI / 360);
			float cy = MathF.Cos(euler.y * MathF.PI / 360), sy = MathF.Sin(euler.y * MathF.PI / 360);
			float cz = MathF.Cos(euler.z * MathF.PI / 360), sz = MathF.Sin(euler.z * MathF.PI / 360);
			return new Quaternion(cz * cy * sx + cx * sy * sz, cz * cx * sy - cy * sx * sz, cx * cy * sz - cz * sx * sy, cx * cy * cz + sx * sy * sz);
		}

		/// <summary>
		/// Angles here come out between -180 and 180, with x between -90 and 90, while Unity's
		/// eulerAngles gives values from 0 to 360.
		/// </summary>
		public Vector3 eulerAngles => new Vector3(
			MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1)) * 180 / MathF.PI,
			MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) * 180 / MathF.PI,
			MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) * 180 / MathF.PI);

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 twice = Vector3.Cross(axis, point) * 2;
			return point + twice * rotation.w + Vector3.Cross(axis, twice);
		}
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
	}
}
