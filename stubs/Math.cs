// Stand-in for the PlayStation Mobile runtime: Sce.PlayStation.Core math (vectors, Matrix4, Rectangle).
// Matrix4 fields are named M<column><row>, so the translation sits in M41..M43 and A * B applies B first.
using System;

namespace Sce.PlayStation.Core
{
	public struct Vector2
	{
		public float X, Y;
		public Vector2(float x, float y) { X = x; Y = y; }
		public Vector4 Xy01 { get { return new Vector4(X, Y, 0.0f, 1.0f); } }
	}

	public struct Vector3
	{
		public float X, Y, Z;
		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
		public Vector3 Xyz { get { return this; } }
		public Vector4 Xyz0 { get { return new Vector4(X, Y, Z, 0.0f); } }
		public Vector4 Xyz1 { get { return new Vector4(X, Y, Z, 1.0f); } }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
		internal static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
		internal Vector3 Normalize() { float l = (float)Math.Sqrt(Dot(this, this)); return new Vector3(X / l, Y / l, Z / l); }
	}

	public struct Vector4
	{
		public float X, Y, Z, W;
		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
		public static Vector4 Zero { get { return new Vector4(); } }
		public float R { get { return X; } }
		public float G { get { return Y; } }
		public float B { get { return Z; } }
		public float A { get { return W; } }
		public Vector2 Xy { get { return new Vector2(X, Y); } }
		public Vector3 Xyz { get { return new Vector3(X, Y, Z); } }
		public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W); }
		public static Vector4 operator *(Vector4 a, float s) { return new Vector4(a.X * s, a.Y * s, a.Z * s, a.W * s); }
		public static Vector4 operator /(Vector4 a, float s) { return new Vector4(a.X / s, a.Y / s, a.Z / s, a.W / s); }
	}

	public struct Rectangle
	{
		public float X, Y, Width, Height;
		public Rectangle(float x, float y, float w, float h) { X = x; Y = y; Width = w; Height = h; }
	}

	public struct Matrix4
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		// Element of row r and column c, both 0-based.
		private float Get(int r, int c)
		{
			switch (c * 4 + r)
			{
			case 0: return M11; case 1: return M12; case 2: return M13; case 3: return M14;
			case 4: return M21; case 5: return M22; case 6: return M23; case 7: return M24;
			case 8: return M31; case 9: return M32; case 10: return M33; case 11: return M34;
			case 12: return M41; case 13: return M42; case 14: return M43; default: return M44;
			}
		}

		private void Set(int r, int c, float v)
		{
			switch (c * 4 + r)
			{
			case 0: M11 = v; break; case 1: M12 = v; break; case 2: M13 = v; break; case 3: M14 = v; break;
			case 4: M21 = v; break; case 5: M22 = v; break; case 6: M23 = v; break; case 7: M24 = v; break;
			case 8: M31 = v; break; case 9: M32 = v; break; case 10: M33 = v; break; case 11: M34 = v; break;
			case 12: M41 = v; break; case 13: M42 = v; break; case 14: M43 = v; break; default: M44 = v; break;
			}
		}

		private static Matrix4 FromRows(float[] rows)
		{
			Matrix4 m = new Matrix4();
			for (int i = 0; i < 16; i++) { m.Set(i / 4, i % 4, rows[i]); }
			return m;
		}

		public static Matrix4 Identity { get { return Scale(1.0f, 1.0f, 1.0f); } }

		public static Matrix4 Translation(float x, float y, float z)
		{
			Matrix4 m = Identity;
			m.M41 = x; m.M42 = y; m.M43 = z;
			return m;
		}

		public static Matrix4 Translation(Vector3 v) { return Translation(v.X, v.Y, v.Z); }

		// Counter-clockwise with y up.
		public static Matrix4 RotationZ(float r)
		{
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return FromRows(new float[] { c, -s, 0, 0, s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
		}

		public static Matrix4 Scale(float x, float y, float z)
		{
			return FromRows(new float[] { x, 0, 0, 0, 0, y, 0, 0, 0, 0, z, 0, 0, 0, 0, 1 });
		}

		public static Matrix4 Ortho(float l, float r, float b, float t, float n, float f)
		{
			return FromRows(new float[] {
				2 / (r - l), 0, 0, -(r + l) / (r - l),
				0, 2 / (t - b), 0, -(t + b) / (t - b),
				0, 0, -2 / (f - n), -(f + n) / (f - n),
				0, 0, 0, 1 });
		}

		public static Matrix4 LookAt(Vector3 eye, Vector3 center, Vector3 up)
		{
			Vector3 f = (center - eye).Normalize();
			Vector3 s = Vector3.Cross(f, up).Normalize();
			Vector3 u = Vector3.Cross(s, f);
			return FromRows(new float[] {
				s.X, s.Y, s.Z, -Vector3.Dot(s, eye),
				u.X, u.Y, u.Z, -Vector3.Dot(u, eye),
				-f.X, -f.Y, -f.Z, Vector3.Dot(f, eye),
				0, 0, 0, 1 });
		}

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			Matrix4 m = new Matrix4();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					float v = 0;
					for (int k = 0; k < 4; k++) { v += a.Get(r, k) * b.Get(k, c); }
					m.Set(r, c, v);
				}
			}
			return m;
		}

		// Gauss-Jordan elimination with partial pivoting.
		public Matrix4 Inverse()
		{
			double[,] a = new double[4, 8];
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++) { a[r, c] = Get(r, c); }
				a[r, 4 + r] = 1;
			}
			for (int c = 0; c < 4; c++)
			{
				int p = c;
				for (int r = c + 1; r < 4; r++) { if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) { p = r; } }
				for (int k = 0; k < 8; k++) { double t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t; }
				double d = a[c, c];
				for (int k = 0; k < 8; k++) { a[c, k] /= d; }
				for (int r = 0; r < 4; r++)
				{
					if (r == c) { continue; }
					double e = a[r, c];
					for (int k = 0; k < 8; k++) { a[r, k] -= e * a[c, k]; }
				}
			}
			Matrix4 m = new Matrix4();
			for (int r = 0; r < 4; r++) { for (int c = 0; c < 4; c++) { m.Set(r, c, (float)a[r, 4 + c]); } }
			return m;
		}
	}
}
