// Stand-in for the Unity engine's maths (UnityEngine): Vector2, Vector3, Quaternion, Matrix4x4,
// Color, Rect, Mathf and Random, in Unity's conventions (degrees, y up, z forward).
namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's vectors, quaternions, a transform matrix, colour, rectangle, maths helpers
	/// and random numbers with plain fields and formulas, in degrees; quaternions rotate vectors
	/// and build Euler rotations and TRS matrices.
	/// </summary>
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public static Vector2 up { get { return new Vector2 (0, 1); } }

		public float magnitude { get { return MathF.Sqrt (x * x + y * y); } }

		/// <summary>The unsigned angle between the two, in degrees.</summary>
		public static float Angle (Vector2 from, Vector2 to)
		{
			float m = from.magnitude * to.magnitude;
			// Only an exactly zero product of lengths gives 0 here; Unity's Vector2.Angle already
			// returns 0 below a tiny threshold.
			return m == 0 ? 0 : MathF.Acos (Math.Clamp ((from.x * to.x + from.y * to.y) / m, -1, 1)) * Mathf.Rad2Deg;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator * (float d, Vector3 a)
		{
			return a * d;
		}

		/// <summary>
		/// Internal here, so only this assembly can call it; Unity's Vector3.Cross is public.
		/// </summary>
		internal static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis * (1 / axis.magnitude);
			float half = angle * Mathf.Deg2Rad / 2, s = MathF.Sin (half);
			return new Quaternion (n.x * s, n.y * s, n.z * s, MathF.Cos (half));
		}

		/// <summary>About z, then x, then y, in degrees.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		/// <summary>Degrees from 0 to 360, for a rotation about z, then x, then y.</summary>
		public Vector3 eulerAngles {
			get {
				Vector3 e = new Vector3 (MathF.Asin (Math.Clamp (2 * (w * x - y * z), -1, 1)),
					MathF.Atan2 (2 * (w * y + x * z), 1 - 2 * (x * x + y * y)),
					MathF.Atan2 (2 * (w * z + x * y), 1 - 2 * (x * x + z * z))) * Mathf.Rad2Deg;
				return new Vector3 ((e.x + 360) % 360, (e.y + 360) % 360, (e.z + 360) % 360);
			}
		}
	}

	public struct Matrix4x4
	{
		/// <summary>Row by row.</summary>
		public float[] m;

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 c0 = q * Vector3.right * s.x, c1 = q * Vector3.up * s.y, c2 = q * Vector3.forward * s.z;
			return new Matrix4x4 { m = new [] { c0.x, c1.x, c2.x, pos.x, c0.y, c1.y, c2.y, pos.y, c0.z, c1.z, c2.z, pos.z, 0, 0, 0, 1 } };
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI, Epsilon = float.Epsilon;

		public static float Abs (float f)
		{
			return Math.Abs (f);
		}

		public static float Clamp01 (float value)
		{
			return Math.Clamp (value, 0, 1);
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp01 (t);
		}

		/// <summary>The shortest signed difference between two angles, from -180 to 180.</summary>
		public static float DeltaAngle (float current, float target)
		{
			float d = ((target - current) % 360 + 360) % 360;
			return d > 180 ? d - 360 : d;
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();

		public static float value { get { return (float)rng.NextDouble (); } }

		/// <summary>From min to max, max left out.</summary>
		public static int Range (int min, int max)
		{
			// A max below min makes System.Random throw ArgumentOutOfRangeException here, while
			// Unity's Random.Range does not throw; equal bounds give min in both.
			return rng.Next (min, max);
		}
	}
}
