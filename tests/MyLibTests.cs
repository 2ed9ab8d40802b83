/*
 * Reads quad.x with MyXFile and cube.mqo with Mqo directly, without a form, and checks the arrays
 * each parser fills; the .mqo variants made by UI.CubeWith add vertex colours or remove the
 * material.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using MyLib;
using Xunit;

namespace BMTool.Tests
{
	public class MyLibTests
	{
		[Fact]
		public void MyXFileReadsVerticesFacesNormalsUvAndMaterials()
		{
			MyXFile x = new MyXFile();
			Assert.True(x.Load(UI.Data("quad.x"), null));
			Assert.Equal(4, x.Vertex.Length);
			Assert.Equal(new Vector3(1, 0, 1), x.Vertex[2]);
			Assert.Equal(2, x.VerIdx.GetLength(0));
			Assert.Equal(new uint[] { 3, 0, 3, 2 }, new[] { x.VerIdx[0, 0], x.VerIdx[0, 1], x.VerIdx[0, 2], x.VerIdx[0, 3] });
			Assert.Equal(new[] { new Vector3(0, 1, 0) }, x.Normal);
			Assert.Equal(1f, x.TexCoord[2].Y);
			// One material index per face, both using material 0.
			Assert.Equal(new uint[] { 0, 0 }, x.MatList);
			Assert.Equal(0.5f, x.Mat[0].DiffuseColor.Green);
			Assert.Equal(5f, x.Mat[0].SpecularSharpness);
			Assert.Equal(new[] { "tex.png" }, x.TexName);
		}

		[Fact]
		public void MqoReadsObjectsVerticesFacesAndMaterials()
		{
			Mqo m = new Mqo();
			Assert.True(m.Load(null, UI.Data("cube.mqo"), null));
			Assert.Equal("Text", m.Header.format);
			MqoObject o = Assert.Single(m.Obj);
			Assert.Equal("cube", o.name);
			Assert.Equal(8, o.vertex.Length);
			// 1/100 に縮め、Z を反転する
			Assert.Equal(new Vector3(1, 1, -1), o.vertex[2]);
			Assert.Equal(6, o.face.Length);
			Assert.Equal(new[] { 5, 6, 2, 1 }, o.face[3].ver);
			Assert.Equal(1f, o.face[3].uv[2]);
			MqoMaterial mat = Assert.Single(m.Mat);
			Assert.Equal("mat1", mat.name);
			Assert.Equal(0.25f, mat.col.Blue);
			Assert.Equal("tex.png", mat.tex_name);
		}

		// マテリアルの頂点カラー指定 vcol と、面の頂点カラー COL（32ビット、下位から R, G, B, A）
		[Fact]
		public void MqoReadsVertexColours()
		{
			// The swaps turn on vcol in the material and give face 0 the colour 4281541137, which
			// is 0xFF332211.
			string file = UI.CubeWith("vcol.mqo", "shader(3) col(", "shader(3) vcol(1) col(", "4 V(0 1 2 3) M(0)", "4 V(0 1 2 3) M(0) COL(4281541137)");
			Mqo m = new Mqo();
			Assert.Empty(UI.Dialogs(() => Assert.True(m.Load(null, file, null))));
			Assert.Equal(1, m.Mat[0].vcol);
			Assert.Equal(0.5f, m.Mat[0].col.Green);
			// From the low byte up: R 0x11, G 0x22, B 0x33, A 0xFF.
			Assert.Equal(Color.FromArgb(255, 0x11, 0x22, 0x33), m.Obj[0].face[0].col);
		}

		// マテリアルの無いモデルは白で描く
		[Fact]
		public void MqoWithoutMaterialsDrawsWhite()
		{
			// Removing M(0) from the faces and renaming the Material chunk header to Scene leaves
			// the parser no material.
			string file = UI.CubeWith("nomat.mqo", " M(0)", "", "Material 1 {", "Scene {");
			Mqo m = new Mqo();
			Assert.True(m.Load(null, file, null));
			Device dev = new Device(0, DeviceType.Hardware, IntPtr.Zero, CreateFlags.HardwareVertexProcessing, new PresentParameters());
			m.Draw(dev);
			// Draw sets a white material on the device, so blue is 1.
			Assert.Equal(1f, dev.Material.DiffuseColor.Blue);
		}
	}
}
