/*
 * Loads models through Form1.LoadModel inside UI.Dialogs, so any message box is closed and its
 * text returned. It checks that .mqo and .x files fill Vert and the texture, and that the texture
 * is found from the model's folder. It also checks that a failed load leaves the open model, its
 * Vert array and the title as they were.
 */
using System;
using System.IO;
using Microsoft.DirectX;
using Xunit;

namespace BMTool.Tests
{
	public class ModelTests
	{
		[Fact]
		public void MqoOpensWithItsTextureAndFillsVert()
		{
			using (Form1 f = UI.Open())
			{
				// An empty list means the load raised no message box.
				Assert.Empty(UI.Dialogs(() => Assert.True(f.LoadModel(UI.Data("cube.mqo")))));
				Assert.True(f.LoadFlg);
				Assert.Contains("cube.mqo", f.Text);
				Assert.Single(f.Vert);
				// 6面の角は法線が違うので面ごとに別の頂点になる
				Assert.Equal(24, f.Vert[0].Count);
				foreach (OneVertexData v in f.Vert[0].VD)
				{
					Assert.False(v.IsSelect);
					Assert.Equal(1f, Math.Abs(v.V.X), 4);
					Assert.Equal(1f, Math.Abs(v.V.Z), 4);
				}
				Assert.NotNull(f.obj.tex[0]);
			}
		}

		[Fact]
		public void XOpensAndFillsVert()
		{
			using (Form1 f = UI.Open())
			{
				Assert.Empty(UI.Dialogs(() => Assert.True(f.LoadModel(UI.Data("quad.x")))));
				Assert.Equal(4, f.Vert[0].Count);
				OneVertexData v = f.Vert[0].VD[2];
				Assert.Equal(new Vector3(1, 0, 1), v.V.Position);
				Assert.Equal(new Vector3(0, 1, 0), v.V.Normal);
				Assert.Equal(1f, v.V.Tv);
				Assert.Equal(2u, v.Index);
			}
		}

		// ファイル名だけで開いても、テクスチャはモデルと同じフォルダから読む
		[Fact]
		public void BareFileNameFindsTextureBesideTheModel()
		{
			string dir = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Path.GetDirectoryName(UI.Data("cube.mqo"));
			try
			{
				using (Form1 f = UI.Open())
				{
					Assert.Empty(UI.Dialogs(() => Assert.True(f.LoadModel("cube.mqo"))));
					Assert.NotNull(f.obj.tex[0]);
					// quad.x names tex.png as well, so its texture also comes from the data
					// folder.
					Assert.Empty(UI.Dialogs(() => Assert.True(f.LoadModel("quad.x"))));
					Assert.NotNull(f.obj.tex[0]);
				}
			}
			finally { Environment.CurrentDirectory = dir; }
		}

		// 2頂点の面（線）は三角形にしない
		[Fact]
		public void LineFacesAreLeftOutOfTheMesh()
		{
			// The swaps drop the texture and add a two-vertex face after the face header, raising
			// its count from 6 to 7.
			string file = UI.CubeWith("line.mqo", " tex(\"tex.png\")", "", "face 6 {", "face 7 {\n\t\t2 V(0 6) M(0)");
			using (Form1 f = UI.Open())
			{
				Assert.Empty(UI.Dialogs(() => Assert.True(f.LoadModel(file))));
				Assert.Equal(24, f.Vert[0].Count);
			}
		}

		// 読めないファイルはそのメッセージを出し、開いていたモデルはそのまま
		[Fact]
		public void FailedLoadsShowTheirMessageAndKeepTheModel()
		{
			string dir = Path.Combine(Path.GetTempPath(), "bmtool-model");
			Directory.CreateDirectory(dir);
			// notex.mqo names a none.png that is not beside it, and bad.x holds nothing but a
			// binary-format X header.
			string empty = Path.Combine(dir, "empty.mqo"), noTex = UI.CubeWith("notex.mqo", "tex.png", "none.png"), notX = Path.Combine(dir, "bad.x");
			File.WriteAllText(empty, "");
			File.WriteAllText(notX, "xof 0303bin 0032");
			using (Form1 f = UI.Open())
			{
				f.LoadModel(UI.Data("quad.x"));
				MyObject obj = f.obj;
				VertexData[] vert = f.Vert;
				Assert.Equal(new[] { "MQOファイルではありません" }, UI.Dialogs(() => Assert.False(f.LoadModel(empty))));
				Assert.Equal(new[] { "オブジェクトファイルが見つかりません" }, UI.Dialogs(() => Assert.False(f.LoadModel(Path.Combine(dir, "none.mqo")))));
				Assert.Equal(new[] { "テクスチャ画像が見つかりません" }, UI.Dialogs(() => Assert.False(f.LoadModel(noTex))));
				// Only the start is checked; the message goes on after the full stop.
				Assert.StartsWith("Xファイルが読み込めません。", UI.Dialogs(() => Assert.False(f.LoadModel(notX)))[0]);
				Assert.Same(obj, f.obj);
				Assert.Same(vert, f.Vert);
				Assert.Contains("quad.x", f.Text);
			}
		}
	}
}
