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
}
