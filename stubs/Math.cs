// Stand-in for the Unity engine: vector, quaternion and colour maths, Mathf, Random and Rect,
// with only the members the scripts and the example call.
using Num = System.Numerics;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public static Vector2 up => new Vector2 (0, 1);
		public static Vector2 down => new Vector2 (0, -1);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator - (Vector2 a) => new Vector2 (-a.x, -a.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static Vector2 operator * (float d, Vector2 a) => new Vector2 (a.x * d, a.y * d);
		public static bool operator == (Vector2 a, Vector2 b) => (a - b).x * (a - b).x + (a - b).y * (a - b).y < 1e-10f;
		public static bool operator != (Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public override bool Equals (object o) => o is Vector2 v && this == v;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode ();
		public override string ToString () => $"({x:0.00}, {y:0.00})";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 back => new Vector3 (0, 0, -1);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)System.Math.Sqrt (sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01 (t);
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return (m <= maxDistanceDelta || m == 0) ? target : current + d / m * maxDistanceDelta;
		}
		public static float Angle (Vector3 from, Vector3 to) {
			float den = (float)System.Math.Sqrt (from.sqrMagnitude * to.sqrMagnitude);
			if (den < 1e-15f) return 0;
			return (float)(System.Math.Acos (Mathf.Clamp (Dot (from, to) / den, -1, 1)) * 180 / System.Math.PI);
		}
		internal Num.Vector3 N => new Num.Vector3 (x, y, z);
		internal static Vector3 From (Num.Vector3 v) => new Vector3 (v.X, v.Y, v.Z);
		public override bool Equals (object o) => o is Vector3 v && this == v;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode ();
		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	/// <summary>
	/// Unity also defines == and != for quaternions, which compare by dot product; this stub has
	/// neither.
	/// </summary>
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		Quaternion (Num.Quaternion q) : this (q.X, q.Y, q.Z, q.W) { }
		Num.Quaternion N => new Num.Quaternion (x, y, z, w);
		const float Rad = (float)(System.Math.PI / 180);
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		// Unity turns about Z, then X, then Y: System.Numerics' yaw (Y), pitch (X), roll (Z).
		public static Quaternion Euler (float x, float y, float z) => new Quaternion (Num.Quaternion.CreateFromYawPitchRoll (y * Rad, x * Rad, z * Rad));
		public static Quaternion AngleAxis (float angle, Vector3 axis) => new Quaternion (Num.Quaternion.CreateFromAxisAngle (Num.Vector3.Normalize (axis.N), angle * Rad));
		public static Quaternion Inverse (Quaternion q) => new Quaternion (Num.Quaternion.Inverse (q.N));
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) => new Quaternion (Num.Quaternion.Lerp (a.N, b.N, Mathf.Clamp01 (t)));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (Num.Quaternion.Multiply (a.N, b.N));
		public static Vector3 operator * (Quaternion q, Vector3 v) => Vector3.From (Num.Vector3.Transform (v.N, q.N));
		public static Quaternion FromToRotation (Vector3 from, Vector3 to) {
			Vector3 axis = Vector3.Cross (from, to);
			float angle = Vector3.Angle (from, to);
			if (axis.sqrMagnitude < 1e-12f) {
				if (angle < 90) return identity;
				axis = Vector3.Cross (from, System.Math.Abs (from.x) < 0.9f ? Vector3.right : Vector3.up);
			}
			return AngleAxis (angle, axis);
		}
		public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized, r = Vector3.Cross (up, f).normalized, u = Vector3.Cross (f, r);
			var m = new Num.Matrix4x4 (r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
			return new Quaternion (Num.Quaternion.CreateFromRotationMatrix (m));
		}
		// Angles in Unity's Z-X-Y order, each in 0..360.
		public Vector3 eulerAngles {
			get {
				float m02 = 2 * (x * z + y * w), m22 = 1 - 2 * (x * x + y * y), m12 = 2 * (y * z - x * w);
				float m10 = 2 * (x * y + z * w), m11 = 1 - 2 * (x * x + z * z), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - y * w);
				double ex = System.Math.Asin (Mathf.Clamp (-m12, -1, 1)), ey, ez;
				if (System.Math.Abs (m12) < 0.99999f) {
					ey = System.Math.Atan2 (m02, m22);
					ez = System.Math.Atan2 (m10, m11);
				} else {
					ey = System.Math.Atan2 (-m20, m00);
					ez = 0;
				}
				return new Vector3 (Wrap (ex), Wrap (ey), Wrap (ez));
			}
		}
		static float Wrap (double rad) {
			float d = (float)(rad / Rad) % 360;
			return d < 0 ? d + 360 : d + 0f;
		}
		/// <summary>
		/// Prints Euler angles here, whereas Unity prints the four x, y, z and w components.
		/// </summary>
		public override string ToString () => eulerAngles.ToString ();
	}

	public static class Mathf {
		public static float Min (float a, float b) => a < b ? a : b;
		public static int Min (int a, int b) => a < b ? a : b;
		public static float Max (float a, float b) => a > b ? a : b;
		public static int Max (int a, int b) => a > b ? a : b;
		public static float Clamp (float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01 (float v) => Clamp (v, 0, 1);
		public static float Floor (float f) => (float)System.Math.Floor (f);
		public static bool Approximately (float a, float b) => System.Math.Abs (b - a) < Max (1e-6f * Max (System.Math.Abs (a), System.Math.Abs (b)), 1e-45f * 8);
		/// <summary>
		/// C#'s % keeps the sign of t, so a negative t gives a different result than in Unity,
		/// which first wraps t into 0..2×length: for t -1 and length 2 this gives -1, while Unity
		/// gives 1.
		/// </summary>
		public static float PingPong (float t, float length) {
			float r = t % (length * 2);
			return length - System.Math.Abs (r - length);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color (1, 1, 1);
		public static Color gray => new Color (0.5f, 0.5f, 0.5f);
		public static Color Lerp (Color x, Color y, float t) {
			t = Mathf.Clamp01 (t);
			return new Color (x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public static bool operator == (Color x, Color y) {
			float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}
		public static bool operator != (Color x, Color y) => !(x == y);
		public override bool Equals (object o) => o is Color c && this == c;
		public override int GetHashCode () => r.GetHashCode () ^ g.GetHashCode () ^ b.GetHashCode () ^ a.GetHashCode ();
		public override string ToString () => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
	}

	public static class Random {
		internal static System.Random rng = new System.Random ();
		public static void InitState (int seed) { rng = new System.Random (seed); }
		// Both ends included.
		public static float Range (float min, float max) => min + (float)(rng.NextDouble () * (max - min));
		// max excluded.
		public static int Range (int min, int max) => max <= min ? min : rng.Next (min, max);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
