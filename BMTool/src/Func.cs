/*
 * Provides text parsing helpers for ';'-separated numbers, a matrix scaling helper, a half-width
 * check and the winmm millisecond timer. Each parser scans for its ';' with Substring, so a field
 * with no ';' after it runs past the end of the string and throws ArgumentOutOfRangeException.
 */
using System;
using System.Text;
using Microsoft.DirectX;
using System.Runtime.InteropServices;

namespace BMTool
{
	public static class Func
	{
		/// <summary>
		/// Returns the system time in milliseconds from winmm.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "timeGetTime")]
		public static extern uint timeGetTime();

		/// <summary>
		/// 文字列をvector3に変換
		/// 「;」で区切る
		/// </summary>
		/// <param name="str"></param>
		/// <param name="vec"></param>
		/// <returns></returns>
		public static int StrToVec3(string str, out Vector3 vec)
		{
			// For "1;2;3;" the fields end at 1, 3 and 5, so X=1, Y=2, Z=3 and 5, the index of the
			// third ';', is returned.
			int p, q;
			p = 0;
			while (str.Substring(p, 1) != ";") p++;
			vec.X = Convert.ToSingle(str.Substring(0, p));
			q = p + 1;

			p++;
			while (str.Substring(p, 1) != ";") p++;
			vec.Y = Convert.ToSingle(str.Substring(q, p - q));
			q = p + 1;

			p++;
			while (str.Substring(p, 1) != ";") p++;
			vec.Z = Convert.ToSingle(str.Substring(q, p - q));

			return p;
		}

		public static int StrToQuat(string str, out Quaternion q)
		{
			// For "1;2;3;4;" this returns 6, the start of the W field, not the index 7 of the last
			// ';'.
			int p,k;
			p = 0;
			while (str.Substring(p, 1) != ";") p++;
			q.X = Convert.ToSingle(str.Substring(0, p));
			k = p + 1;

			p++;
			while (str.Substring(p, 1) != ";") p++;
			q.Y = Convert.ToSingle(str.Substring(k, p - k));
			k = p + 1;

			p++;
			while (str.Substring(p, 1) != ";") p++;
			q.Z = Convert.ToSingle(str.Substring(k, p - k));
			k = p + 1;

			p++;
			while (str.Substring(p, 1) != ";") p++;
			q.W = Convert.ToSingle(str.Substring(k, p - k));

			return k;
		}

		public static int ToInt(string str, out int ret)
		{
			// Stops at either ';' or ',', and returns the index of that separator.
			int p = 0;
			while (str.Substring(p, 1) != ";" && str.Substring(p, 1) != ",") p++;
			ret = Convert.ToInt32(str.Substring(0, p));
			return p;
		}

		public static int ToFloat(string str, out float ret)
		{
			int p = 0;
			while (str.Substring(p, 1) != ";" && str.Substring(p, 1) != ",") p++;
			ret = Convert.ToSingle(str.Substring(0, p));
			return p;
		}

		public static Matrix MatrixMulFloat(Matrix src, float f)
		{
			// Every one of the 16 entries is scaled, so the translation row and the w column are
			// scaled as well.
			Matrix ret;
			ret.M11 = src.M11 * f;
			ret.M12 = src.M12 * f;
			ret.M13 = src.M13 * f;
			ret.M14 = src.M14 * f;
			ret.M21 = src.M21 * f;
			ret.M22 = src.M22 * f;
			ret.M23 = src.M23 * f;
			ret.M24 = src.M24 * f;
			ret.M31 = src.M31 * f;
			ret.M32 = src.M32 * f;
			ret.M33 = src.M33 * f;
			ret.M34 = src.M34 * f;
			ret.M41 = src.M41 * f;
			ret.M42 = src.M42 * f;
			ret.M43 = src.M43 * f;
			ret.M44 = src.M44 * f;
			return ret;
		}

		/// <summary>
		/// 半角文字のみの文字列ならtrue
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static bool isHankaku(string str)
		{
			// A string whose Shift-JIS byte count equals its character count has only single-byte
			// characters, such as ASCII or half-width katakana. Any full-width character adds an
			// extra byte and gives false.
			System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift-JIS");
			int ct = enc.GetByteCount(str);
			if (ct == str.Length) return true;
			else return false;
		}
	}
}
