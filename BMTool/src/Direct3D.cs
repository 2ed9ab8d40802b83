/*
 * Extends BaseDirect3D with a white directional light and a bone-shaped line mesh kept in GD,
 * which InitD3D builds once. Render then draws each frame from Form1's state. When a model is
 * loaded it draws the scaled model, its wireframe, and its vertices as points split by selection;
 * it always draws every bone except the root.
 */
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace BMTool
{
	public class Direct3D:BaseDirect3D
	{
		public override bool InitD3D(Form1 frm)
		{
			if (!base.InitD3D(frm))
			{
				return false;
			}

			dev.Lights[0].Type = LightType.Directional;
			dev.Lights[0].Diffuse = Color.White;
			dev.Lights[0].Enabled = true;

			// ボーンの形（原点から(0,1,0)へ伸びる6頂点、12本の線）
			CustomVertex.PositionOnly[] v = {
				new CustomVertex.PositionOnly(0, 0, 0),
				new CustomVertex.PositionOnly(0.1f, 0.2f, 0),
				new CustomVertex.PositionOnly(0, 0.2f, 0.1f),
				new CustomVertex.PositionOnly(-0.1f, 0.2f, 0),
				new CustomVertex.PositionOnly(0, 0.2f, -0.1f),
				new CustomVertex.PositionOnly(0, 1, 0) };
			// The 24 indices form 12 lines: four from the origin to the ring at height 0.2, four
			// around that ring, and four from the tip (0,1,0) back to the ring.
			short[] idx = { 0, 1, 0, 2, 0, 3, 0, 4, 1, 2, 2, 3, 3, 4, 4, 1, 5, 1, 5, 2, 5, 3, 5, 4 };
			GD.vBoneObj = new VertexBuffer(typeof(CustomVertex.PositionOnly), v.Length, dev, Usage.WriteOnly, CustomVertex.PositionOnly.Format, Pool.Managed);
			GD.vBoneObj.SetData(v, 0, LockFlags.None);
			GD.iBoneObj = new IndexBuffer(typeof(short), idx.Length, dev, Usage.WriteOnly, Pool.Managed);
			GD.iBoneObj.SetData(idx, 0, LockFlags.None);

			return true;
		}

		// 1フレーム描画する
		public void Render()
		{
			dev.Clear(ClearFlags.Target | ClearFlags.ZBuffer, GD.BackColor, 1.0f, 0);
			dev.BeginScene();
			cam.SetCamera(dev, form.panel1.Size);

			if (form.LoadFlg)
			{
				// モデル
				dev.SetTransform(TransformType.World, Matrix.Scaling(GD.ScaleVal, GD.ScaleVal, GD.ScaleVal));
				// The same uniform scale is used by SelectVertex in Form1, so picking matches what
				// is drawn.
				form.obj.Draw(dev);

				// ワイヤーフレーム
				dev.RenderState.FillMode = FillMode.WireFrame;
				dev.Material = ColorMat(GD.WFColor);
				dev.SetTexture(0, null);
				// Each mesh draws one subset per material index, with a flat emissive colour and
				// no texture, over the solid model.
				foreach (Mesh m in form.obj.mesh)
				{
					for (int i = 0; i < form.obj.mat.Length; i++)
					{
						m.DrawSubset(i);
					}
				}
				dev.RenderState.FillMode = FillMode.Solid;

				// 頂点（選択していないもの、選択したものの順）
				dev.VertexFormat = CustomVertex.PositionNormalTextured.Format;
				// Pass 0 collects unselected points and pass 1 selected ones, so selected points
				// are drawn last in their own colour.
				for (int s = 0; s < 2; s++)
				{
					List<CustomVertex.PositionNormalTextured> pt = new List<CustomVertex.PositionNormalTextured>();
					foreach (VertexData vd in form.Vert)
					{
						foreach (OneVertexData ov in vd.VD)
						{
							if (ov.IsSelect == (s == 1))
							{
								pt.Add(ov.V);
							}
						}
					}
					dev.Material = ColorMat(s == 1 ? GD.PtSelColor : GD.PtColor);
					// Empty lists are skipped so DrawUserPrimitives is never called with zero
					// points.
					if (pt.Count > 0)
					{
						dev.DrawUserPrimitives(PrimitiveType.PointList, pt.Count, pt.ToArray());
					}
				}
			}

			// ボーン
			dev.VertexFormat = CustomVertex.PositionOnly.Format;
			dev.SetStreamSource(0, GD.vBoneObj, 0);
			dev.Indices = GD.iBoneObj;
			// GetList is pre-order and includes the root, which is the origin and not a drawn
			// bone.
			foreach (BoneData bd in Bone.GetList(form.bone.root, new List<BoneData>()))
			{
				if (bd != form.bone.root)
				{
					dev.Material = ColorMat(bd.IsSelect ? GD.BoneSelColor : GD.BoneColor);
					bd.Draw(dev);
				}
			}

			dev.EndScene();
			dev.Present();
		}

		// 単色のマテリアル
		private static Material ColorMat(Color c)
		{
			Material m = new Material();
			// Only Emissive is set, so a primitive shows this colour regardless of the light.
			m.Emissive = c;
			return m;
		}
	}
}
