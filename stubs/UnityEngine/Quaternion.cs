// Stand-in for Unity's Quaternion (UnityEngine): rotations with Unity's Euler order (Z, then X, then Y; degrees).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A unit quaternion; q * v rotates v, (a * b) * v == a * (b * v).</summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>
		/// The Euler angles (degrees, each in [0, 360)) that Euler() turns back into this rotation.
		/// At x = +-90 (gimbal lock) z is 0 and y carries the whole turn about the vertical.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				// Rotation matrix elements R = Ry * Rx * Rz; R12 = -sin(x).
				double fR12 = 2.0 * ((double)y * z - (double)w * x);
				double fSinX = -fR12;
				double fX, fY, fZ;
				if (fSinX >= 0.999999)
				{
					fX = Math.PI / 2;
					fZ = 0;
					fY = Math.Atan2(-(2.0 * ((double)x * z - (double)w * y)), 1.0 - 2.0 * ((double)y * y + (double)z * z));
				}
				else if (fSinX <= -0.999999)
				{
					fX = -Math.PI / 2;
					fZ = 0;
					fY = Math.Atan2(-(2.0 * ((double)x * z - (double)w * y)), 1.0 - 2.0 * ((double)y * y + (double)z * z));
				}
				else
				{
					fX = Math.Asin(fSinX);
					fY = Math.Atan2(2.0 * ((double)x * z + (double)w * y), 1.0 - 2.0 * ((double)x * x + (double)y * y));
					fZ = Math.Atan2(2.0 * ((double)x * y + (double)w * z), 1.0 - 2.0 * ((double)x * x + (double)z * z));
				}
				return new Vector3(Wrap360(fX), Wrap360(fY), Wrap360(fZ));
			}
			set
			{
				this = Euler(value);
			}
		}

		private static float Wrap360(double fRad)
		{
			float fDeg = (float)(fRad * 180.0 / Math.PI) % 360f;
			if (fDeg < 0f)
				fDeg += 360f;
			return fDeg >= 360f ? 0f : fDeg + 0f; // + 0f turns -0 into 0
		}

		/// <summary>Rotation by z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>Rotation by angle degrees about axis (clockwise looking along the axis).</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 vAxis = axis.normalized;
			if (vAxis.sqrMagnitude == 0f)
				return identity;
			double fHalf = angle * Math.PI / 360.0;
			float fSin = (float)Math.Sin(fHalf);
			return new Quaternion(vAxis.x * fSin, vAxis.y * fSin, vAxis.z * fSin, (float)Math.Cos(fHalf));
		}

		/// <summary>The shortest rotation that turns fromDirection into toDirection.</summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			if (a.sqrMagnitude == 0f || b.sqrMagnitude == 0f)
				return identity;
			float fDot = Vector3.Dot(a, b);
			if (fDot < -0.999999f)
			{
				// Opposite: half a turn about any axis at right angles to a.
				Vector3 vAxis = Vector3.Cross(Vector3.right, a);
				if (vAxis.sqrMagnitude < 1e-6f)
					vAxis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, vAxis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + fDot));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>The rotation whose forward (z) is along forward and whose up is as near upwards as it can be.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 vZ = forward.normalized;
			if (vZ.sqrMagnitude == 0f)
				return identity;
			Vector3 vX = Vector3.Cross(upwards, vZ);
			if (vX.sqrMagnitude < 1e-10f)
				return FromToRotation(Vector3.forward, vZ);
			vX.Normalize();
			Vector3 vY = Vector3.Cross(vZ, vX);
			return FromAxes(vX, vY, vZ);
		}

		/// <summary>The rotation whose matrix has the columns vX, vY, vZ (orthonormal).</summary>
		internal static Quaternion FromAxes(Vector3 vX, Vector3 vY, Vector3 vZ)
		{
			float m00 = vX.x, m01 = vY.x, m02 = vZ.x;
			float m10 = vX.y, m11 = vY.y, m12 = vZ.y;
			float m20 = vX.z, m21 = vY.z, m22 = vZ.z;
			float fTrace = m00 + m11 + m22;
			Quaternion q;
			if (fTrace > 0f)
			{
				float s = (float)Math.Sqrt(fTrace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>The angle in degrees between two rotations.</summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			float fDot = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return (float)Math.Acos(fDot) * 2f * Mathf.Rad2Deg;
		}

		/// <summary>Blends component-wise along the shorter way and normalizes; t clamped to [0, 1].</summary>
		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			float fSign = Dot(from, to) < 0f ? -1f : 1f;
			float u = 1f - t;
			t *= fSign;
			return Normalize(new Quaternion(from.x * u + to.x * t, from.y * u + to.y * t, from.z * u + to.z * t, from.w * u + to.w * t));
		}

		/// <summary>Blends at constant angular speed along the shorter way; t clamped to [0, 1].</summary>
		public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			float fDot = Dot(from, to);
			if (fDot < 0f)
			{
				fDot = -fDot;
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			if (fDot > 0.9995f)
				return Lerp(from, to, t);
			double fTheta = Math.Acos(fDot);
			double fSin = Math.Sin(fTheta);
			float a = (float)(Math.Sin((1 - t) * fTheta) / fSin);
			float b = (float)(Math.Sin(t * fTheta) / fSin);
			return new Quaternion(from.x * a + to.x * b, from.y * a + to.y * b, from.z * a + to.z * b, from.w * a + to.w * b);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		private static Quaternion Normalize(Quaternion q)
		{
			float fMag = (float)Math.Sqrt(Dot(q, q));
			if (fMag < float.Epsilon)
				return identity;
			return new Quaternion(q.x / fMag, q.y / fMag, q.z / fMag, q.w / fMag);
		}

		/// <summary>Rotation rhs followed by rotation lhs.</summary>
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			// v' = v + 2w (q x v) + 2 q x (q x v)
			Vector3 q = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 t = Vector3.Cross(q, point) * 2f;
			return point + t * rotation.w + Vector3.Cross(q, t);
		}

		/// <summary>Same rotation (q and -q included), within float error.</summary>
		public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Math.Abs(Dot(lhs, rhs)) > 0.999999f; }
		public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
