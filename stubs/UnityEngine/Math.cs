// Stand-in for the Unity engine (UnityEngine): vectors, quaternions, colours, Mathf, Matrix4x4, Random, LayerMask.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public override bool Equals(object o) { return o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

		public float this[int i]
		{
			get { return i == 0 ? x : i == 1 ? y : i == 2 ? z : throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
			set { if (i == 0) x = value; else if (i == 1) y = value; else if (i == 2) z = value; else throw new IndexOutOfRangeException("Invalid Vector3 index!"); }
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		internal static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 Reflect(Vector3 dir, Vector3 normal) { return dir - 2f * Dot(dir, normal) * normal; }
		public static float Angle(Vector3 a, Vector3 b)
		{
			return (float)Math.Acos(Mathf.Clamp(Dot(a.normalized, b.normalized), -1f, 1f)) * Mathf.Rad2Deg;
		}
		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return Dot(d, d) < 9.999999E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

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
			// v + 2w(u x v) + 2 u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		internal static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			float h = degrees * Mathf.Deg2Rad * 0.5f;
			Vector3 n = axis.normalized * (float)Math.Sin(h);
			return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(h));
		}

		// Unity's order: around z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

		internal Vector3 eulerAngles
		{
			get
			{
				float r12 = 2 * (y * z - w * x), r02 = 2 * (x * z + w * y), r22 = 1 - 2 * (x * x + y * y);
				float r10 = 2 * (x * y + w * z), r11 = 1 - 2 * (x * x + z * z), r20 = 2 * (x * z - w * y), r00 = 1 - 2 * (y * y + z * z);
				float ex = (float)Math.Asin(Mathf.Clamp(-r12, -1f, 1f)), ey, ez;
				if (Math.Abs(r12) < 0.99999f) { ey = (float)Math.Atan2(r02, r22); ez = (float)Math.Atan2(r10, r11); }
				else { ey = (float)Math.Atan2(-r20, r00); ez = 0; }
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
		}
		static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; return a; }

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		internal Quaternion Normalized()
		{
			float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return m < 1e-6f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).Normalized();
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized, b = to.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.magnitude < 1e-5f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return new Quaternion(c.x, c.y, c.z, 1 + d).Normalized();
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity here with nothing logged, unlike Unity, which also
			// logs that the look rotation viewing vector is zero.
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(up, f).normalized;
			if (r == Vector3.zero) return FromToRotation(Vector3.forward, f);
			Vector3 u = Vector3.Cross(f, r);
			// rotation matrix with columns r, u, f
			float m00 = r.x, m11 = u.y, m22 = f.z, tr = m00 + m11 + m22;
			Quaternion q;
			if (tr > 0)
			{
				float s = (float)Math.Sqrt(tr + 1) * 2;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
				q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
				q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
			return q.Normalized();
		}

		public void SetLookRotation(Vector3 view, Vector3 up) { this = LookRotation(view, up); }

		public static bool operator ==(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		internal Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
		internal static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float LerpAngle(float a, float b, float t)
		{
			float d = (b - a) % 360f;
			if (d < 0) d += 360f;
			if (d > 180f) d -= 360f;
			return a + d * Clamp01(t);
		}

		// Critically damped spring towards target (Game Programming Gems 4, 1.10).
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float goal = target, maxChange = maxSpeed * smoothTime;
			float change = Clamp(current - target, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (goal - current > 0f == output > goal)
			{
				output = goal;
				currentVelocity = deltaTime > 0 ? (output - goal) / deltaTime : 0;
			}
			return output;
		}
	}

	public struct Matrix4x4
	{
		float[] m; // row-major 4x4, null = all zero (as a new Matrix4x4())

		public static Matrix4x4 identity { get { return new Matrix4x4 { m = new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 } }; } }

		float this[int r, int c] { get { return m == null ? 0f : m[r * 4 + c]; } }

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				this[0, 0] * p.x + this[0, 1] * p.y + this[0, 2] * p.z + this[0, 3],
				this[1, 0] * p.x + this[1, 1] * p.y + this[1, 2] * p.z + this[1, 3],
				this[2, 0] * p.x + this[2, 1] * p.y + this[2, 2] * p.z + this[2, 3]);
		}

		public Matrix4x4 inverse
		{
			get
			{
				// Gauss-Jordan elimination on [M | I]
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; r++) { for (int c = 0; c < 4; c++) a[r, c] = this[r, c]; a[r, 4 + r] = 1; }
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
					if (Math.Abs(a[p, c]) < 1e-12) return new Matrix4x4 { m = new float[16] };
					for (int k = 0; k < 8; k++) { double t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t; }
					double d = a[c, c];
					for (int k = 0; k < 8; k++) a[c, k] /= d;
					for (int r = 0; r < 4; r++)
						if (r != c) { double f = a[r, c]; for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k]; }
				}
				float[] res = new float[16];
				for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) res[r * 4 + c] = (float)a[r, 4 + c];
				return new Matrix4x4 { m = res };
			}
		}
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		public static float Range(float min, float max) { return min + value * (max - min); } // both ends included
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; } // max excluded
		public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } } // in [0, 1], both ends included

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
			}
		}
	}

	public struct LayerMask
	{
		int mask;
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
	}
}
