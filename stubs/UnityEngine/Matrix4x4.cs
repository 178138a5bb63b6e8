// Stand-in for Unity's Matrix4x4 (UnityEngine): a 4x4 matrix acting on column vectors.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 4x4 matrix; mRC is row R, column C; M * v treats v as a column.</summary>
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = m.m11 = m.m22 = m.m33 = 1f;
				return m;
			}
		}

		/// <summary>Element at row, column.</summary>
		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		/// <summary>Element at index row + 4 * column (column-major, as Unity).</summary>
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
					case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
					case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
					case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
					case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
					case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
					case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}


		public void SetRow(int i, Vector4 v)
		{
			this[i, 0] = v.x;
			this[i, 1] = v.y;
			this[i, 2] = v.z;
			this[i, 3] = v.w;
		}

		public void SetColumn(int i, Vector4 v)
		{
			this[0, i] = v.x;
			this[1, i] = v.y;
			this[2, i] = v.z;
			this[3, i] = v.w;
		}

		/// <summary>Translation * rotation * scale: scales first, then rotates, then moves.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 vX = q * Vector3.right * s.x;
			Vector3 vY = q * Vector3.up * s.y;
			Vector3 vZ = q * Vector3.forward * s.z;
			Matrix4x4 m = new Matrix4x4();
			m.SetColumn(0, new Vector4(vX.x, vX.y, vX.z, 0f));
			m.SetColumn(1, new Vector4(vY.x, vY.y, vY.z, 0f));
			m.SetColumn(2, new Vector4(vZ.x, vZ.y, vZ.z, 0f));
			m.SetColumn(3, new Vector4(pos.x, pos.y, pos.z, 1f));
			return m;
		}

		public Matrix4x4 transpose
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				for (int r = 0; r < 4; ++r)
					for (int c = 0; c < 4; ++c)
						m[r, c] = this[c, r];
				return m;
			}
		}

		/// <summary>The inverse (Gauss-Jordan with pivoting); zero when the matrix is singular.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; ++r)
				{
					for (int c = 0; c < 4; ++c)
						a[r, c] = this[r, c];
					a[r, 4 + r] = 1.0;
				}
				for (int c = 0; c < 4; ++c)
				{
					int nPivot = c;
					for (int r = c + 1; r < 4; ++r)
						if (Math.Abs(a[r, c]) > Math.Abs(a[nPivot, c]))
							nPivot = r;
					if (Math.Abs(a[nPivot, c]) < 1e-12)
						return zero;
					for (int k = 0; k < 8; ++k)
					{
						double t = a[c, k];
						a[c, k] = a[nPivot, k];
						a[nPivot, k] = t;
					}
					double fDiv = a[c, c];
					for (int k = 0; k < 8; ++k)
						a[c, k] /= fDiv;
					for (int r = 0; r < 4; ++r)
					{
						if (r == c || a[r, c] == 0.0)
							continue;
						double f = a[r, c];
						for (int k = 0; k < 8; ++k)
							a[r, k] -= f * a[c, k];
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int r = 0; r < 4; ++r)
					for (int c = 0; c < 4; ++c)
						m[r, c] = (float)a[r, 4 + c];
				return m;
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; ++r)
				for (int c = 0; c < 4; ++c)
					m[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
			return m;
		}

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 v)
		{
			return new Vector4(
				lhs.m00 * v.x + lhs.m01 * v.y + lhs.m02 * v.z + lhs.m03 * v.w,
				lhs.m10 * v.x + lhs.m11 * v.y + lhs.m12 * v.z + lhs.m13 * v.w,
				lhs.m20 * v.x + lhs.m21 * v.y + lhs.m22 * v.z + lhs.m23 * v.w,
				lhs.m30 * v.x + lhs.m31 * v.y + lhs.m32 * v.z + lhs.m33 * v.w);
		}

		/// <summary>Transforms a direction (no translation).</summary>
		public Vector3 MultiplyVector(Vector3 v)
		{
			Vector4 r = this * new Vector4(v.x, v.y, v.z, 0f);
			return new Vector3(r.x, r.y, r.z);
		}

		public override string ToString()
		{
			string s = "";
			for (int r = 0; r < 4; ++r)
				s += string.Format(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", this[r, 0], this[r, 1], this[r, 2], this[r, 3]);
			return s;
		}
	}
}
