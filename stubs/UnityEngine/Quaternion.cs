// Stand-in for the Unity 4 engine (UnityEngine): Quaternion, real math with Unity's conventions
// (left-handed; Euler angles in degrees applied Z, then X, then Y: Euler(x,y,z) = qY * qX * qZ).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// (qY * qX) * qZ written out.
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		// Degrees, each in 0..360, such that Euler(eulerAngles) gives this rotation back.
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = qx * qx + qy * qy + qz * qz + qw * qw;
				if (n < 1e-20) return Vector3.zero;
				double s = 2.0 / n;
				double m00 = 1 - s * (qy * qy + qz * qz), m01 = s * (qx * qy - qw * qz), m02 = s * (qx * qz + qw * qy);
				double m10 = s * (qx * qy + qw * qz), m11 = 1 - s * (qx * qx + qz * qz), m12 = s * (qy * qz - qw * qx);
				double m22 = 1 - s * (qx * qx + qy * qy);
				double cosX = Math.Sqrt(m02 * m02 + m22 * m22);
				double ax = Math.Atan2(-m12, cosX), ay, az;
				if (cosX > 1e-6)
				{
					ay = Math.Atan2(m02, m22);
					az = Math.Atan2(m10, m11);
				}
				else
				{
					// Looking straight up or down: only y - z (or y + z) is defined; z is taken as 0.
					az = 0;
					ay = m12 < 0 ? Math.Atan2(m01, m00) : Math.Atan2(-m01, m00);
				}
				return new Vector3(Wrap360(ax), Wrap360(ay), Wrap360(az));
			}
			set { this = Euler(value); }
		}

		static float Wrap360(double rad)
		{
			double d = rad * (180.0 / Math.PI) % 360.0;
			if (d < 0) d += 360.0;
			float f = (float)d;
			if (!(f > 0f && f < 360f)) f = 0f;
			return f;
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		// The rotation whose +Z points along forward and whose +Y is as close to up as it can be.
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(up, f);
			if (r.sqrMagnitude < 1e-12f)
			{
				// forward is along up: keep world right (or forward) as the x axis.
				r = Vector3.right - f * f.x;
				if (r.sqrMagnitude < 1e-12f) r = Vector3.forward - f * f.z;
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		// Rotation matrix with columns r, u, f to quaternion.
		static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m01 = u.x, m02 = f.x;
			double m10 = r.y, m11 = u.y, m12 = f.y;
			double m20 = r.z, m21 = u.z, m22 = f.z;
			double tr = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (tr > 0)
			{
				double s = Math.Sqrt(tr + 1.0) * 2;
				qw = 0.25 * s; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2;
				qw = (m21 - m12) / s; qx = 0.25 * s; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2;
				qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = 0.25 * s; qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2;
				qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = 0.25 * s;
			}
			return Normalize(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < 1e-20f) return q;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < 1e-20f) return identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		// Component lerp along the shorter way, normalised; t clamped to 0..1.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}

		// Constant-speed interpolation along the shorter arc; t clamped to 0..1.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			double d = Dot(a, b);
			if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			if (d > 0.9995) return Lerp(a, b, t);
			double theta = Math.Acos(d);
			double sn = Math.Sin(theta);
			double wa = Math.Sin((1 - t) * theta) / sn, wb = Math.Sin(t * theta) / sn;
			return Normalize(new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb),
				(float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb)));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
