/*
 * Stores mesh vertices as a fixed-size array of OneVertexData. Each entry has a Direct3D position,
 * normal and texture vertex, a selection flag, its own array index and a list of bone influences
 * (VBoneData).
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace BMTool
{
	public class OneVertexData
	{
		public CustomVertex.PositionNormalTextured V;
		public bool IsSelect;
		public uint Index;
		public List<VBoneData> bone;

		public OneVertexData()
		{
			bone = new List<VBoneData>();
		}

		public void AddBoneData(BoneData bd, float w)
		{
			// The bone field is public and can be set to null, so it is recreated here before
			// adding.
			if (bone == null) bone = new List<VBoneData>();
			bone.Add(new VBoneData(bd, w));
		}

		public int BoneCnt
		{
			get
			{
				if (bone == null) return 0;
				return bone.Count;
			}
		}
	}

	public class VBoneData
	{
		public BoneData bd;
		private float w;
		public float ang, len;

		/// <summary>
		/// Values outside [0,1] are ignored and the old weight is kept, so new VBoneData(bd, 1.5f)
		/// has weight 0.
		/// </summary>
		public float Weight { get { return w; } set { if (value <= 1 && value >= 0) w = value; } }

		public VBoneData(BoneData bd, float w)
		{
			this.bd = bd;
			Weight = w;
		}
		public VBoneData(BoneData bd, float w, float ang, float len)
		{
			this.bd = bd;
			Weight = w;
			this.ang = ang;
			this.len = len;
		}
	}

	public class VertexData
	{
		/// <summary>
		/// 頂点配列
		/// </summary>
		public OneVertexData[] VD;

		public int Count { get { return VD.Length; } }

		public VertexData(int cnt)
		{
			// A count of zero gives an empty array, and a negative count throws OverflowException.
			VD = new OneVertexData[cnt];
			for (int i = 0; i < cnt; i++)
			{
				VD[i] = new OneVertexData();
			}
		}

		/// <summary>
		/// 指定した頂点情報をセットする
		/// </summary>
		/// <param name="idx"></param>
		/// <param name="v"></param>
		/// <param name="flg"></param>
		public void SetData(int idx, CustomVertex.PositionNormalTextured v, bool flg)
		{
			VD[idx].V = v;
			// Index copies the slot position, so the vertex can still be traced back to VD after
			// it is handed around.
			VD[idx].Index = (uint)idx;
			VD[idx].IsSelect = flg;
		}
	}
}
