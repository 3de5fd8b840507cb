// A stand-in for the Unity engine, not its code: vectors, colours, rects and the GUI matrix. The game
// lies in the z = 0 plane, so the stand-in keeps no rotation.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator / (Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float) Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		// Length 1, or zero for a vector too short to have a direction
		public static Vector3 Normalize (Vector3 v) {
			float length = Distance(v, zero);
			return length > 1e-5f ? v / length : zero;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }

		/// <summary>
		/// The angles are ignored and identity is always returned, unlike Unity, which builds the
		/// rotation they describe.
		/// </summary>
		public static Quaternion Euler (Vector3 euler) {
			return identity;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	// Keeps the move and the scale of a matrix, all that GUI layout sets
	public struct Matrix4x4 {
		Vector3 _move, _scale;

		/// <summary>
		/// The rotation is ignored, unlike Unity, whose SetTRS builds it into the matrix.
		/// </summary>
		public void SetTRS (Vector3 position, Quaternion rotation, Vector3 scale) {
			_move = position;
			_scale = scale;
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) {
			return new Matrix4x4 { _move = a.Apply(b._move), _scale = new Vector3(a._scale.x * b._scale.x, a._scale.y * b._scale.y, a._scale.z * b._scale.z) };
		}

		Vector3 Apply (Vector3 p) {
			return new Vector3(_move.x + _scale.x * p.x, _move.y + _scale.y * p.y, _move.z + _scale.z * p.z);
		}

		internal Rect Apply (Rect r) {
			return new Rect(_move.x + _scale.x * r.x, _move.y + _scale.y * r.y, _scale.x * r.width, _scale.y * r.height);
		}
	}

	public static class Mathf {
		public const float PI = (float) Math.PI;

		public static float Clamp (float value, float min, float max) {
			return Math.Max(min, Math.Min(max, value));
		}

		public static int CeilToInt (float f) {
			return (int) Math.Ceiling(f);
		}
	}
}
