// Stand-in for the Unity 4 engine (UnityEngine): Rect, Bounds and Matrix4x4.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }

		// Min edges inside, max edges outside.
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point) { return Contains(new Vector2(point.x, point.y)); }

		// allowInverse: a rect with negative width or height is tested as the rect it spans.
		public bool Contains(Vector3 point, bool allowInverse)
		{
			if (!allowInverse) return Contains(point);
			float x0 = Math.Min(x, x + width), x1 = Math.Max(x, x + width);
			float y0 = Math.Min(y, y + height), y1 = Math.Max(y, y + height);
			return point.x >= x0 && point.x < x1 && point.y >= y0 && point.y < y1;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}

		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}

	// Row-major naming: mRC is row R, column C; points are column vectors (M * p).
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
					case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
					case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
					case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
				}
				throw new IndexOutOfRangeException("Invalid matrix index!");
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
					case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
					case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
					case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f; m.m11 = 1f; m.m22 = 1f; m.m33 = 1f;
				return m;
			}
		}

		// Translation * Rotation * Scale.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(1f, 0f, 0f), u = q * new Vector3(0f, 1f, 0f), f = q * new Vector3(0f, 0f, 1f);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = r.x * s.x; m.m01 = u.x * s.y; m.m02 = f.x * s.z; m.m03 = pos.x;
			m.m10 = r.y * s.x; m.m11 = u.y * s.y; m.m12 = f.y * s.z; m.m13 = pos.y;
			m.m20 = r.z * s.x; m.m21 = u.z * s.y; m.m22 = f.z * s.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					m[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
			return m;
		}

		// With the perspective divide.

		// Gauss-Jordan in double; a singular matrix gives Matrix4x4.zero.
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++) a[i, j] = this[i, j];
					a[i, 4 + i] = 1.0;
				}
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int i = c + 1; i < 4; i++)
						if (Math.Abs(a[i, c]) > Math.Abs(a[p, c])) p = i;
					if (Math.Abs(a[p, c]) < 1e-30) return zero;
					if (p != c)
						for (int j = 0; j < 8; j++) { double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
					double d = a[c, c];
					for (int j = 0; j < 8; j++) a[c, j] /= d;
					for (int i = 0; i < 4; i++)
					{
						if (i == c || a[i, c] == 0.0) continue;
						double f = a[i, c];
						for (int j = 0; j < 8; j++) a[i, j] -= f * a[c, j];
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int i = 0; i < 4; i++)
					for (int j = 0; j < 4; j++)
						m[i, j] = (float)a[i, 4 + j];
				return m;
			}
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture,
				"{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
				m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		}
	}
}
