// Stand-in for the Unity engine's math types (the engine is not here; see README).
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Tan(float f) { return MathF.Tan(f); }
		public static float Asin(float f) { return MathF.Asin(f); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Floor(float f) { return MathF.Floor(f); }
		// Half-way values go to the even neighbour, as Math.Round does.
		public static float Round(float f) { return MathF.Round(f); }
		public static int RoundToInt(float f) { return (int)MathF.Round(f); }
		// Zero counts as positive.
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
		}

		internal static string F(float f) { return f.ToString("F2", CultureInfo.InvariantCulture); }
	}

	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 down { get { return new Vector2(0f, -1f); } }
		public static Vector2 left { get { return new Vector2(-1f, 0f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return MathF.Sqrt(sqrMagnitude); } }

		public Vector2 normalized
		{
			get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
		}

		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		// The unsigned angle in degrees, 0..180.
		public static float Angle(Vector2 from, Vector2 to)
		{
			float d = MathF.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1e-15f) return 0f;
			return MathF.Acos(Mathf.Clamp(Dot(from, to) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public bool Equals(Vector2 o) { return x.Equals(o.x) && y.Equals(o.y); }
		public override bool Equals(object o) { return o is Vector2 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
		public override string ToString() { return "(" + Mathf.F(x) + ", " + Mathf.F(y) + ")"; }
	}

	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return MathF.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public static float Magnitude(Vector3 v) { return v.magnitude; }

		public static Vector3 Normalize(Vector3 v)
		{
			float m = v.magnitude;
			return m > 1e-5f ? v / m : zero;
		}

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		// The unsigned angle in degrees, 0..180.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = MathF.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1e-15f) return 0f;
			return MathF.Acos(Mathf.Clamp(Dot(from, to) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public bool Equals(Vector3 o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z); }
		public override bool Equals(object o) { return o is Vector3 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return "(" + Mathf.F(x) + ", " + Mathf.F(y) + ", " + Mathf.F(z) + ")"; }
	}

	[Serializable]
	public struct Vector4 : IEquatable<Vector4>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0f); }
		public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector4(Vector2 v) { return new Vector4(v.x, v.y, 0f, 0f); }
		public static implicit operator Vector2(Vector4 v) { return new Vector2(v.x, v.y); }

		public static bool operator ==(Vector4 a, Vector4 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z, dw = a.w - b.w;
			return dx * dx + dy * dy + dz * dz + dw * dw < 1e-10f;
		}

		public static bool operator !=(Vector4 a, Vector4 b) { return !(a == b); }

		public bool Equals(Vector4 o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w); }
		public override bool Equals(object o) { return o is Vector4 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
		public override string ToString() { return "(" + Mathf.F(x) + ", " + Mathf.F(y) + ", " + Mathf.F(z) + ", " + Mathf.F(w) + ")"; }
	}

	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Rotates about z first, then x, then y (in degrees).
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			if (axis == Vector3.zero) return identity;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = MathF.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
		}

		// The angles (0..360) that Euler turns back into this rotation.
		public Vector3 eulerAngles
		{
			get
			{
				float n = x * x + y * y + z * z + w * w;
				float s = n > 0f ? 2f / n : 0f;
				// Rows of the matrix Ry * Rx * Rz: m12 = -sin x, m10 = cos x sin z, m11 = cos x cos z.
				float m12 = s * (y * z - w * x), m10 = s * (x * y + w * z), m11 = 1f - s * (x * x + z * z);
				float ex, ey, ez;
				if (Math.Abs(m12) < 0.999999f)
				{
					ex = MathF.Atan2(-m12, MathF.Sqrt(m10 * m10 + m11 * m11));
					ey = MathF.Atan2(s * (x * z + w * y), 1f - s * (x * x + y * y));
					ez = MathF.Atan2(m10, m11);
				}
				else
				{
					// Looking straight up or down: z folds into y.
					ex = m12 < 0f ? MathF.PI / 2f : -MathF.PI / 2f;
					ey = MathF.Atan2(-s * (x * z - w * y), 1f - s * (y * y + z * z));
					ez = 0f;
				}
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
		}

		static float Wrap(float deg)
		{
			deg %= 360f;
			if (deg <= 0f) deg += 360f;
			return deg >= 360f ? 0f : deg;
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n <= 0f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		// Turns forward (z) to face the given direction, with y as near the given up as it can be.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r == Vector3.zero)
			{
				// Up is parallel to forward: take the shortest turn from z to the direction.
				Vector3 axis = Vector3.Cross(Vector3.forward, f);
				if (axis.sqrMagnitude < 1e-12f) return f.z > 0f ? identity : new Quaternion(0f, 1f, 0f, 0f);
				return AngleAxis(Vector3.Angle(Vector3.forward, f), axis);
			}
			Vector3 u = Vector3.Cross(f, r);
			// The matrix with columns r, u, f, turned into a quaternion.
			float trace = r.x + u.y + f.z;
			Quaternion q;
			if (trace > 0f)
			{
				float s = MathF.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			}
			else if (r.x > u.y && r.x > f.z)
			{
				float s = MathF.Sqrt(1f + r.x - u.y - f.z) * 2f;
				q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			else if (u.y > f.z)
			{
				float s = MathF.Sqrt(1f + u.y - r.x - f.z) * 2f;
				q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			else
			{
				float s = MathF.Sqrt(1f + f.z - r.x - u.y) * 2f;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
			return q;
		}

		// Blends along the shorter way and normalises; t is clamped to 0..1.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
			Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
				a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
			float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n > 0f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : identity;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), with u the vector part.
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		// Equal when they turn things the same way (to float precision).
		public static bool operator ==(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f;
		}

		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public bool Equals(Quaternion o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w); }
		public override bool Equals(object o) { return o is Quaternion q && Equals(q); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
		public override string ToString() { return "(" + Mathf.F(x) + ", " + Mathf.F(y) + ", " + Mathf.F(z) + ", " + Mathf.F(w) + ")"; }
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
		public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
		public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
		public static Color operator *(Color x, float d) { return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }
		public static Color operator *(float d, Color x) { return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }
		public static Color operator /(Color x, float d) { return new Color(x.r / d, x.g / d, x.b / d, x.a / d); }
		public static bool operator ==(Color x, Color y) { return new Vector4(x.r, x.g, x.b, x.a) == new Vector4(y.r, y.g, y.b, y.a); }
		public static bool operator !=(Color x, Color y) { return !(x == y); }

		public bool Equals(Color o) { return r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a); }
		public override bool Equals(object o) { return o is Color c && Equals(c); }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
		public override string ToString() { return "RGBA(" + Mathf.F(r) + ", " + Mathf.F(g) + ", " + Mathf.F(b) + ", " + Mathf.F(a) + ")"; }
	}

	[Serializable]
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

		public static implicit operator Color32(Color c)
		{
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public static class Random
	{
		/// <summary>
		/// System.Random's NextDouble never returns 1, so value and the float Range here never
		/// reach their top end. This differs from Unity, whose Random.value and float Random.Range
		/// can return 1 and max.
		/// </summary>
		static readonly System.Random rng = new System.Random();

		// A float in 0..1.
		public static float value { get { return (float)rng.NextDouble(); } }

		// A float from min to max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// An int from min up to but not including max (min itself when they are equal).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? rng.Next(min, max) : max + 1 + rng.Next(min - max);
		}
	}

	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public override string ToString() { return "(x:" + Mathf.F(x) + ", y:" + Mathf.F(y) + ", width:" + Mathf.F(width) + ", height:" + Mathf.F(height) + ")"; }
	}
}
