// Managed DirectX 1.1 の代替（スタブ）: Microsoft.DirectX の数学型。
// 本物が手に入らないため、BMTool と MyLib が呼ぶメンバだけを実際に計算する形で用意する。
// 規約は Direct3D と同じ: 行ベクトル（v * M）、左手座標系、q1 * q2 は q1 の回転のあと q2 の回転。
using System;

namespace Microsoft.DirectX
{
	/// <summary>
	/// Gives the Direct3D math types as plain single-precision code that really computes each
	/// result. Matrix multiplication copies both operands into 16-element row-major arrays, sums
	/// with a triple loop and rebuilds the result with FromArray. The rotation, projection and view
	/// builders also fill FromArray directly, and Vector3.TransformCoordinate maps points through
	/// such matrices. Quaternion.RotationAxis normalizes its axis, so only the axis direction
	/// matters, and Vector3.Normalize returns a zero vector unchanged.
	/// </summary>
	public class DirectXException : Exception
	{
		public DirectXException(string msg) : base(msg) { }
	}

	public struct Vector2
	{
		public float X, Y;
	}

	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.X * f, a.Y * f, a.Z * f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() * 7 ^ Z.GetHashCode() * 13; }

		public static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
		}

		public static Vector3 Normalize(Vector3 v)
		{
			float l = (float)Math.Sqrt(Dot(v, v));
			return l == 0 ? v : v * (1 / l);
		}

		public void Normalize() { this = Normalize(this); }

		// (x, y, z, 1) に行列を掛け、w で割る
		public static Vector3 TransformCoordinate(Vector3 v, Matrix m)
		{
			float w = v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + m.M44;
			return new Vector3((v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41) / w,
				(v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42) / w,
				(v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43) / w);
		}
	}

	public struct Quaternion
	{
		public float X, Y, Z, W;

		public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

		public static Quaternion Identity { get { return new Quaternion(0, 0, 0, 1); } }

		// a の回転のあとに b の回転（ハミルトン積 b・a）
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(b.W * a.X + b.X * a.W + b.Y * a.Z - b.Z * a.Y,
				b.W * a.Y - b.X * a.Z + b.Y * a.W + b.Z * a.X,
				b.W * a.Z + b.X * a.Y - b.Y * a.X + b.Z * a.W,
				b.W * a.W - b.X * a.X - b.Y * a.Y - b.Z * a.Z);
		}
		public static bool operator ==(Quaternion a, Quaternion b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
		public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() * 7 ^ Z.GetHashCode() * 13 ^ W.GetHashCode() * 17; }

		public static Quaternion RotationAxis(Vector3 axis, float angle)
		{
			Vector3 v = Vector3.Normalize(axis) * (float)Math.Sin(angle / 2);
			return new Quaternion(v.X, v.Y, v.Z, (float)Math.Cos(angle / 2));
		}
	}

	public struct Matrix
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		public static Matrix Identity
		{
			get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1; return m; }
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			float[] x = a.ToArray(), y = b.ToArray(), r = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
			return FromArray(r);
		}

		private float[] ToArray()
		{
			return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
		}

		private static Matrix FromArray(params float[] r)
		{
			Matrix m;
			m.M11 = r[0]; m.M12 = r[1]; m.M13 = r[2]; m.M14 = r[3];
			m.M21 = r[4]; m.M22 = r[5]; m.M23 = r[6]; m.M24 = r[7];
			m.M31 = r[8]; m.M32 = r[9]; m.M33 = r[10]; m.M34 = r[11];
			m.M41 = r[12]; m.M42 = r[13]; m.M43 = r[14]; m.M44 = r[15];
			return m;
		}

		public static Matrix Translation(float x, float y, float z)
		{
			Matrix m = Identity; m.M41 = x; m.M42 = y; m.M43 = z; return m;
		}
		public static Matrix Translation(Vector3 v) { return Translation(v.X, v.Y, v.Z); }

		public static Matrix Scaling(float x, float y, float z)
		{
			Matrix m = Identity; m.M11 = x; m.M22 = y; m.M33 = z; return m;
		}

		public static Matrix RotationX(float a)
		{
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			return FromArray(1, 0, 0, 0, 0, c, s, 0, 0, -s, c, 0, 0, 0, 0, 1);
		}

		public static Matrix RotationY(float a)
		{
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			return FromArray(c, 0, -s, 0, 0, 1, 0, 0, s, 0, c, 0, 0, 0, 0, 1);
		}

		public static Matrix RotationQuaternion(Quaternion q)
		{
			float x = q.X, y = q.Y, z = q.Z, w = q.W;
			return FromArray(1 - 2 * (y * y + z * z), 2 * (x * y + z * w), 2 * (x * z - y * w), 0,
				2 * (x * y - z * w), 1 - 2 * (x * x + z * z), 2 * (y * z + x * w), 0,
				2 * (x * z + y * w), 2 * (y * z - x * w), 1 - 2 * (x * x + y * y), 0,
				0, 0, 0, 1);
		}

		// 左手座標系のビュー行列
		public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
		{
			Vector3 z = Vector3.Normalize(at - eye);
			Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
			Vector3 y = Vector3.Cross(z, x);
			return FromArray(x.X, y.X, z.X, 0, x.Y, y.Y, z.Y, 0, x.Z, y.Z, z.Z, 0,
				-Vector3.Dot(x, eye), -Vector3.Dot(y, eye), -Vector3.Dot(z, eye), 1);
		}

		// 左手座標系の透視射影行列（z は 0～1）
		public static Matrix PerspectiveFovLH(float fovy, float aspect, float zn, float zf)
		{
			float ys = 1 / (float)Math.Tan(fovy / 2), q = zf / (zf - zn);
			return FromArray(ys / aspect, 0, 0, 0, 0, ys, 0, 0, 0, 0, q, 1, 0, 0, -zn * q, 0);
		}
	}
}
