using Microsoft.DirectX;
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
	}
}
