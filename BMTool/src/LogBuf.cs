/*
 * Declares shared types: a loaded value record, a file-loading delegate, kinds of bone log entries
 * and kinds of motion file lines.
 */
using Microsoft.DirectX;

namespace BMTool
{
	public struct LoadBuf
	{
		public byte type;
		public int num;
		public Quaternion val;
	}

	public delegate bool LoadObjFunc(string fname);

	public enum LogType : int
	{
		BoneValue,
		BoneInit,
		BoneInitAll,
		BoneAdd,
		BoneDelete
	};

	// モーションファイルの行の種類（BMOTTXT, BMOTBIN 共通）
	public enum Loadtype : byte
	{
		Cap,
		Rot,
		Len,
		End
	};
}
