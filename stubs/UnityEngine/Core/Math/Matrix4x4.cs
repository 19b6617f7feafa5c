// Stand-in for the Unity engine: Matrix4x4 (column vectors, as the engine).
namespace UnityEngine
{
	public partial struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;
		public float this[int row, int col]
		{
			// Indices are not checked beyond the array bounds, so [0, 5] reads m11 in this stub,
			// while Unity throws an IndexOutOfRangeException for a row or column outside 0 to 3.
			get { var a = ToArray(); return a[row * 4 + col]; }
			set { var a = ToArray(); a[row * 4 + col] = value; this = FromArray(a); }
		}
		float[] ToArray() => new[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		static Matrix4x4 FromArray(float[] a) => new Matrix4x4 { m00 = a[0], m01 = a[1], m02 = a[2], m03 = a[3], m10 = a[4], m11 = a[5], m12 = a[6], m13 = a[7], m20 = a[8], m21 = a[9], m22 = a[10], m23 = a[11], m30 = a[12], m31 = a[13], m32 = a[14], m33 = a[15] };
		public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
		public static Matrix4x4 zero => new Matrix4x4();
		public Vector4 GetColumn(int i) => new Vector4(this[0, i], this[1, i], this[2, i], this[3, i]);
		public Vector4 GetRow(int i) => new Vector4(this[i, 0], this[i, 1], this[i, 2], this[i, 3]);
		public static Matrix4x4 Translate(Vector3 v) { var m = identity; m.m03 = v.x; m.m13 = v.y; m.m23 = v.z; return m; }
		public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { m00 = v.x, m11 = v.y, m22 = v.z, m33 = 1 };
		public static Matrix4x4 Rotate(Quaternion q)
		{
			var x = q * Vector3.right; var y = q * Vector3.up; var z = q * Vector3.forward;
			return new Matrix4x4 { m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z, m33 = 1 };
		}
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => Translate(pos) * Rotate(q) * Scale(s);
		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) { this = TRS(pos, q, s); }
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			var r = new float[16]; var x = a.ToArray(); var y = b.ToArray();
			for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) { float s = 0; for (int k = 0; k < 4; k++) s += x[i * 4 + k] * y[k * 4 + j]; r[i * 4 + j] = s; }
			return FromArray(r);
		}
		public static Vector4 operator *(Matrix4x4 m, Vector4 v) => new Vector4(
			m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w, m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
			m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w, m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);
		/// <summary>
		/// A w of zero returns the undivided product in this stub, whereas Unity always divides by
		/// w.
		/// </summary>
		public Vector3 MultiplyPoint(Vector3 p) { var r = this * new Vector4(p.x, p.y, p.z, 1); return r.w != 0 ? (Vector3)(r / r.w) : (Vector3)r; }
		public Vector3 MultiplyPoint3x4(Vector3 p) => this * new Vector4(p.x, p.y, p.z, 1);
		public Vector3 MultiplyVector(Vector3 v) => this * new Vector4(v.x, v.y, v.z, 0);
		public Matrix4x4 transpose { get { var a = ToArray(); var r = new float[16]; for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) r[j * 4 + i] = a[i * 4 + j]; return FromArray(r); } }
		public Matrix4x4 inverse => Inverse(this);
		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			var a = m.ToArray(); var r = identity.ToArray();
			for (int c = 0; c < 4; c++)
			{
				int p = c; for (int i = c + 1; i < 4; i++) if (System.Math.Abs(a[i * 4 + c]) > System.Math.Abs(a[p * 4 + c])) p = i;
				if (System.Math.Abs(a[p * 4 + c]) < 1e-12f) return zero;
				for (int j = 0; j < 4; j++) { (a[c * 4 + j], a[p * 4 + j]) = (a[p * 4 + j], a[c * 4 + j]); (r[c * 4 + j], r[p * 4 + j]) = (r[p * 4 + j], r[c * 4 + j]); }
				float d = a[c * 4 + c];
				for (int j = 0; j < 4; j++) { a[c * 4 + j] /= d; r[c * 4 + j] /= d; }
				for (int i = 0; i < 4; i++) if (i != c) { float f = a[i * 4 + c]; for (int j = 0; j < 4; j++) { a[i * 4 + j] -= f * a[c * 4 + j]; r[i * 4 + j] -= f * r[c * 4 + j]; } }
			}
			return FromArray(r);
		}
		/// <summary>
		/// Each element is printed with two decimals through Fmt.F in this stub, while Unity prints
		/// matrix elements with five decimals.
		/// </summary>
		public override string ToString() { var a = ToArray(); var s = ""; for (int i = 0; i < 4; i++) s += $"{Fmt.F(a[i * 4])}\t{Fmt.F(a[i * 4 + 1])}\t{Fmt.F(a[i * 4 + 2])}\t{Fmt.F(a[i * 4 + 3])}\n"; return s; }
	}
}
