// Stand-in for Unity's value types and maths (Vector2, Vector3, Color, Quaternion, Mathf, Random),
// with only the members that the game's scripts and the stand-in use.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }

		/// <summary>
		/// Equal within Unity's small tolerance.
		/// </summary>
		public static bool operator == (Vector2 a, Vector2 b) {
			Vector2 d = a - b;
			return d.x * d.x + d.y * d.y < 9.99999944E-11f;
		}

		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
		public override bool Equals (object other) { return other is Vector2 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode() ^ y.GetHashCode(); }

		public static float Distance (Vector2 a, Vector2 b) {
			return (a - b).magnitude;
		}

		/// <summary>
		/// Lands exactly on the target once it is within one step.
		/// </summary>
		public static Vector2 MoveTowards (Vector2 current, Vector2 target, float maxDistanceDelta) {
			Vector2 d = target - current;
			float distance = d.magnitude;
			if (distance <= maxDistanceDelta || distance == 0) {
				return target;
			}
			return current + d / distance * maxDistanceDelta;
		}

		public static Vector2 Lerp (Vector2 a, Vector2 b, float t) {
			return a + (b - a) * Mathf.Clamp01(t);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp (Color from, Color to, float t) {
			t = Mathf.Clamp01(t);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		/// <summary>
		/// Equal within Unity's small tolerance.
		/// </summary>
		public static bool operator == (Color x, Color y) {
			float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}

		public static bool operator != (Color x, Color y) { return !(x == y); }
		public override bool Equals (object other) { return other is Color c && this == c; }
		public override int GetHashCode () { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	}

	/// <summary>
	/// Kept as Euler angles.
	/// </summary>
	public struct Quaternion {
		/// <summary>
		/// The angles are stored and summed as given, with no wrapping. Unity instead reads
		/// eulerAngles back from a rotation in the range 0 to 360 degrees.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public static class Mathf {
		public static float Clamp01 (float value) {
			return Math.Clamp(value, 0f, 1f);
		}

		public static float MoveTowards (float current, float target, float maxDelta) {
			// Math.Sign gives 0 for equal values and throws on NaN, where Unity's Mathf.Sign gives
			// 1 or -1. So with a negative maxDelta, equal values stay put here but move in Unity.
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>
		/// The top is excluded.
		/// </summary>
		public static int Range (int min, int max) {
			return random.Next(min, max);
		}

		public static Vector2 insideUnitCircle {
			get {
				double radius = Math.Sqrt(random.NextDouble());
				double angle = random.NextDouble() * 2 * Math.PI;
				return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
			}
		}
	}
}
