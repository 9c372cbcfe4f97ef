// Stand-in for the Unity engine, not Unity: vectors, rotation about z, colours and the maths that src/
// and host/ call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1);
		public static Vector3 down => new Vector3(0, -1);
		public static Vector3 right => new Vector3(1, 0);
		public static Vector3 left => new Vector3(-1, 0);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		/// <summary>Approximate: equal when less than 1e-5 apart.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			return toTarget.magnitude <= maxDistanceDelta ? target : current + toTarget.normalized * maxDistanceDelta;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
	}

	/// <summary>A rotation about z alone, in degrees.</summary>
	public struct Quaternion
	{
		public float angle;
		public Quaternion(float angle) { this.angle = angle; }

		public static Quaternion identity => new Quaternion(0);
		/// <summary>
		/// Only z is kept and x and y are dropped, unlike Unity, where Euler builds a full rotation
		/// from all three angles.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(z);

		/// <summary>Turns the t part of the shorter way from a to b.</summary>
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			float delta = ((b.angle - a.angle) % 360f + 540f) % 360f - 180f;
			return new Quaternion(a.angle + delta * Math.Clamp(t, 0f, 1f));
		}

		internal Vector3 Rotate(Vector3 v)
		{
			float r = angle * Mathf.Deg2Rad;
			return new Vector3(v.x * MathF.Cos(r) - v.y * MathF.Sin(r), v.x * MathF.Sin(r) + v.y * MathF.Cos(r), v.z);
		}

		/// <summary>
		/// Prints the one angle, brought into -180 to 180, where Unity prints the four quaternion
		/// components.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0:F1}", ((angle % 360f) + 540f) % 360f - 180f);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color magenta => new Color(1, 0, 1);

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		/// <summary>Each layer name gets its own number, in the order they are first asked for.</summary>
		public static int NameToLayer(string layerName)
		{
			// A name not seen before is added with the next number, unlike Unity, which gives -1
			// for a layer not defined in the project.
			if (!names.Contains(layerName))
				names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Rad2Deg = 180f / MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static int Abs(int value) => Math.Abs(value);
		public static float Round(float f) => MathF.Round(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>From min up to, not including, max.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
