/*
 * Holds one bone of a hierarchy for linear blend skinning. Add links a child and calls CalcPos,
 * which starts the bone at its parent's end point, composes its rotation with the parent's world
 * rotation, and builds mMat for skinning. CalcPos reads the parent's wePos and wRot, so the parent
 * must be computed first, and it does not update children. Draw renders the bone as indexed lines
 * on the device.
 */
using DX = Microsoft.DirectX;
using D3D = Microsoft.DirectX.Direct3D;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BMTool
{
    // LinearBlendSkin用のボーン情報
    public class BoneData
    {
        public DX.Vector3 wsPos;	// ワールド座標上の始点
        public DX.Vector3 ePos;	// 相対座標上の終点
        public DX.Vector3 wePos;	// ワールド座標上の終点

        // 回転情報
        public DX.Quaternion Rot;	// 親と１度目のポーズとの相対角
        public DX.Quaternion SavRot;	// １度目の子供との相対角
        public DX.Quaternion wRot;	// ワールド座標上での回転

        float len;
        public float SavLen;
        public float wLen;

        public BoneData parent;
        public List<BoneData> child;

        public int num;
        public TreeNode tNode;
        public DX.Matrix mOfs;
        public DX.Matrix mMat;
        public List<VertInfo> vInfo;
        public bool IsSelect;

        public BoneData()
        {
            Rot = SavRot = wRot = DX.Quaternion.Identity;
            child = new List<BoneData>();
            num = 0;
            len = SavLen = wLen = 1.0f;
            vInfo = new List<VertInfo>();
            mOfs = mMat = DX.Matrix.Identity;

            IsSelect = false;
        }
        public float Length
        {
            get { return len; }
            set
            {
                // Negative lengths are clamped to zero.
                if (value < 0.0f) { len = 0.0f; return; }
                len = value;
            }
        }
        public int ChildCount { get { return child.Count; } }
        public void CalcPos()
        {
            wsPos = parent.wePos;	// 開始点を親の終点に

            // With DirectX quaternion order, Rot is applied first, then SavRot, then the parent's
            // world rotation.
            wRot = Rot * SavRot * parent.wRot;	//親の回転を足す
            DX.Matrix wWor = DX.Matrix.RotationQuaternion(wRot);

            // The bone points along local +Y by len; with identity rotation and len 2, ePos is
            // (0,2,0).
            ePos = DX.Vector3.TransformCoordinate(new DX.Vector3(0, len, 0), wWor);
            wePos = wsPos + ePos;

            // オフセットマトリックス計算
            DX.Matrix Lrot = DX.Matrix.RotationQuaternion(wRot);
            DX.Matrix Ltrans = DX.Matrix.Translation(wsPos);
            DX.Matrix Mat = Lrot * Ltrans;
            // For example, Length 3 and SavLen 1.5 give a uniform scale of 2 relative to the saved
            // length.
            float ss = Length / SavLen;
            // With row vectors, mOfs applies first, then the scale, then rotation, then
            // translation.
            mMat = mOfs * DX.Matrix.Scaling(ss, ss, ss) * Mat;
        }
        public void Add(BoneData bd)
        {
            child.Add(bd);
            bd.parent = this;
            bd.CalcPos();
        }
        public void Draw(D3D.Device dev)
        {
            DX.Matrix mPos = DX.Matrix.Translation(wsPos * GD.ScaleVal);
            DX.Matrix mRot = DX.Matrix.RotationQuaternion(wRot);
            DX.Matrix mSca = DX.Matrix.Scaling(GD.ScaleVal, GD.ScaleVal, GD.ScaleVal);
            mSca = DX.Matrix.Scaling(Length, Length, Length) * mSca;
            // Scales by Length and ScaleVal, rotates, then moves to the start point scaled by the
            // same ScaleVal.
            dev.SetTransform(D3D.TransformType.World, mSca * mRot * mPos);
            dev.DrawIndexedPrimitives(D3D.PrimitiveType.LineList,
                0, 0, 6, 0, 12);	// ライン描画
        }
    }
}
