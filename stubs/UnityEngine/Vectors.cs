// Stand-in for Unity's vector, quaternion and matrix structs.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float sqrMagnitude => x * x + y * y + z * z;
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 AsNumerics => new N.Vector3(x, y, z);
	}

	[Serializable]
	public struct Quaternion
	{
		internal N.Quaternion _Q;
		Quaternion(N.Quaternion inQ) { _Q = inQ; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		// Unity turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.PI / 180f, x * Mathf.PI / 180f, z * Mathf.PI / 180f));
		public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Conjugate(q._Q));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a._Q * b._Q);
		public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.AsNumerics, q._Q));
	}

	public struct Matrix4x4
	{
		N.Matrix4x4 _M;
		Matrix4x4(N.Matrix4x4 inM) { _M = inM; }
		public static Matrix4x4 identity => new Matrix4x4(N.Matrix4x4.Identity);
		public bool isIdentity => _M.IsIdentity;
		// System.Numerics multiplies row vectors, so its products run the other way.
		public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s) => new Matrix4x4(N.Matrix4x4.CreateScale(s.AsNumerics) * N.Matrix4x4.CreateFromQuaternion(q._Q) * N.Matrix4x4.CreateTranslation(p.AsNumerics));
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(b._M * a._M);
		public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(N.Vector3.Transform(p.AsNumerics, _M));
		public Matrix4x4 inverse => new Matrix4x4(N.Matrix4x4.Invert(_M, out N.Matrix4x4 inverse) ? inverse : default);
	}
}
