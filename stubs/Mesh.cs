// Managed DirectX 1.1 の代替（スタブ）: Microsoft.DirectX.Direct3D.Mesh。
// 頂点・インデックス・属性（マテリアル番号）のデータを実際に保持し、法線を計算する。
// Mesh.FromFile / FromStream はテキスト形式の .x ファイル（Mesh と、あれば MeshMaterialList, Material,
// TextureFilename, MeshNormals, MeshTextureCoords）を読む。それ以外は例外を投げる。描画（DrawSubset）はしない。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Vertex = Microsoft.DirectX.Direct3D.CustomVertex.PositionNormalTextured;

namespace Microsoft.DirectX.Direct3D
{
	public struct ExtendedMaterial
	{
		public Material Material3D;
		public string TextureFilename;
	}

	public class MeshOptions
	{
		public MeshFlags Value;
	}

	public class Mesh : IDisposable
	{
		private Vertex[] vert;
		private int[] index;
		private int[] attr;

		public VertexFormats VertexFormat;
		public MeshOptions Options = new MeshOptions();

		public Mesh(int numFaces, int numVertices, MeshFlags flags, VertexFormats format, Device dev)
		{
			// Vertices are always stored as PositionNormalTextured, whatever the format says.
			// Direct3D sizes and lays out each vertex from the format.
			vert = new Vertex[numVertices];
			index = new int[numFaces * 3];
			attr = new int[numFaces];
			Options.Value = flags;
			VertexFormat = format;
		}

		public int NumberVertices { get { return vert.Length; } }

		public void SetVertexBufferData(object data, LockFlags flags) { ((Vertex[])data).CopyTo(vert, 0); }

		public void SetIndexBufferData(object data, LockFlags flags)
		{
			int i = 0;
			foreach (object o in (Array)data) index[i++] = Convert.ToInt32(o);
		}

		public int[] LockAttributeBufferArray(LockFlags flags) { return (int[])attr.Clone(); }

		public void UnlockAttributeBuffer(int[] data) { data.CopyTo(attr, 0); }

		/// <summary>
		/// The type and ranks are ignored, and a copy of the PositionNormalTextured array is
		/// returned. Direct3D returns an array of the requested type.
		/// </summary>
		public Array LockVertexBuffer(Type type, LockFlags flags, params int[] ranks) { return (Vertex[])vert.Clone(); }

		public void UnlockVertexBuffer() { }

		/// <summary>
		/// The new format is only recorded: the vertex data keeps its layout. Direct3D converts the
		/// vertices to the new format when cloning.
		/// </summary>
		public Mesh Clone(MeshFlags flags, VertexFormats format, Device dev)
		{
			Mesh m = new Mesh(attr.Length, vert.Length, flags, format, dev);
			m.SetVertexBufferData(vert, LockFlags.None);
			m.SetIndexBufferData(index, LockFlags.None);
			m.UnlockAttributeBuffer(attr);
			return m;
		}

		// 面の法線を頂点ごとに足し合わせて正規化する
		public void ComputeNormals()
		{
			for (int i = 0; i < vert.Length; i++) vert[i].Normal = new Vector3();
			for (int i = 0; i < index.Length; i += 3)
			{
				Vector3 p = vert[index[i]].Position;
				Vector3 n = Vector3.Cross(vert[index[i + 1]].Position - p, vert[index[i + 2]].Position - p);
				for (int j = 0; j < 3; j++) vert[index[i + j]].Normal += n;
			}
			for (int i = 0; i < vert.Length; i++) vert[i].Normal = Vector3.Normalize(vert[i].Normal);
		}

		public void DrawSubset(int attribId) { }

		public void Dispose() { }

		public static Mesh FromFile(string fname, MeshFlags flags, Device dev, out ExtendedMaterial[] mat)
		{
			using (StreamReader sr = new StreamReader(fname))
				return Read(sr, flags, dev, out mat);
		}

		public static Mesh FromStream(Stream strm, MeshFlags flags, Device dev, out ExtendedMaterial[] mat)
		{
			return Read(new StreamReader(strm), flags, dev, out mat);
		}

		private static Mesh Read(TextReader tr, MeshFlags flags, Device dev, out ExtendedMaterial[] mat)
		{
			try
			{
				return new XReader(tr.ReadToEnd()).ReadMesh(flags, dev, out mat);
			}
			catch (Exception e)
			{
				throw new Direct3DXException("Xファイルが読み込めません: " + e.Message);
			}
		}

		// テキスト形式の .x ファイルを字句に分けて読む
		private class XReader
		{
			private List<string> tok = new List<string>();
			private int p;

			public XReader(string s)
			{
				if (!s.StartsWith("xof ") || s.Length < 16 || s.Substring(8, 4) != "txt ")
					throw new FormatException("テキスト形式のXファイルではありません");
				for (int i = 16; i < s.Length; i++)
				{
					char c = s[i];
					int j = i + 1;
					if (c == '#' || (c == '/' && j < s.Length && s[j] == '/'))
						j = s.IndexOf('\n', i) < 0 ? s.Length : s.IndexOf('\n', i);	// コメント
					else if (c == '<')
						j = s.IndexOf('>', i) + 1;	// テンプレートの GUID
					else if (c == '"')
						tok.Add(s.Substring(i, (j = s.IndexOf('"', j) + 1) - i));
					else if (c == '{' || c == '}')
						tok.Add(c.ToString());
					else if (!char.IsWhiteSpace(c) && c != ';' && c != ',')
					{
						while (j < s.Length && "{};,\" \t\r\n".IndexOf(s[j]) < 0) j++;
						tok.Add(s.Substring(i, j - i));
					}
					i = j - 1;
				}
			}

			private string Next() { return tok[p++]; }
			private int Int() { return int.Parse(Next(), CultureInfo.InvariantCulture); }
			private float Float() { return float.Parse(Next(), CultureInfo.InvariantCulture); }
			private Vector3 Vec3() { return new Vector3(Float(), Float(), Float()); }
			private ColorValue Color(int n) { return new ColorValue(Float(), Float(), Float(), n == 4 ? Float() : 1); }

			private void Expect(string s)
			{
				if (Next() != s) throw new FormatException("'" + s + "' がありません");
			}

			// 「名前 [識別子] {」を読んで名前を返す。ブロックの終わりなら null
			private string Header()
			{
				string name = Next();
				if (name == "}") return null;
				if (name == "{") return name;	// 名前による参照
				if (tok[p] != "{") p++;
				Expect("{");
				return name;
			}

			private void Skip()
			{
				for (int depth = 1; depth > 0; )
				{
					string t = Next();
					depth += t == "{" ? 1 : t == "}" ? -1 : 0;
				}
			}

			private int[][] Faces()
			{
				int[][] f = new int[Int()][];
				for (int i = 0; i < f.Length; i++)
				{
					f[i] = new int[Int()];
					for (int j = 0; j < f[i].Length; j++) f[i][j] = Int();
				}
				return f;
			}

			public Mesh ReadMesh(MeshFlags flags, Device dev, out ExtendedMaterial[] mat)
			{
				// テンプレート定義を飛ばして最初の Mesh を探す
				while (tok[p] != "Mesh")
				{
					if (Next() == "template") { Header(); Skip(); }
				}
				// Only the first Mesh in the file is read, and no frame transforms are applied to
				// it. D3DX merges all meshes of a file into one, with their frame matrices
				// applied.
				Header();
				Vector3[] pos = new Vector3[Int()];
				for (int i = 0; i < pos.Length; i++) pos[i] = Vec3();
				int[][] face = Faces();
				Vector3[] nor = null;
				int[][] nFace = null;
				Vector2[] uv = null;
				int[] fMat = new int[face.Length];
				List<ExtendedMaterial> mats = new List<ExtendedMaterial>();
				for (string name; (name = Header()) != null; )
				{
					if (name == "MeshMaterialList")
					{
						Int();
						for (int i = 0, n = Int(); i < n; i++) fMat[i] = Int();
						for (string m; (m = Header()) != null; )
						{
							if (m != "Material") { Skip(); continue; }
							ExtendedMaterial em = new ExtendedMaterial();
							em.Material3D.DiffuseColor = Color(4);
							em.Material3D.SpecularSharpness = Float();
							em.Material3D.SpecularColor = Color(3);
							em.Material3D.EmissiveColor = Color(3);
							for (string t; (t = Header()) != null; )
							{
								if (t == "TextureFilename") em.TextureFilename = Next().Trim('"');
								Skip();
							}
							mats.Add(em);
						}
					}
					else if (name == "MeshNormals")
					{
						nor = new Vector3[Int()];
						for (int i = 0; i < nor.Length; i++) nor[i] = Vec3();
						nFace = Faces();
						Expect("}");
					}
					else if (name == "MeshTextureCoords")
					{
						uv = new Vector2[Int()];
						for (int i = 0; i < uv.Length; i++) { uv[i].X = Float(); uv[i].Y = Float(); }
						Expect("}");
					}
					else Skip();
				}
				mat = mats.ToArray();
				return Build(pos, face, nor, nFace, uv, fMat, flags, dev);
			}

			// 頂点ごとに法線が1つになるよう、法線の違う角は頂点を分けて作る。多角形は扇形の三角形に分ける
			private static Mesh Build(Vector3[] pos, int[][] face, Vector3[] nor, int[][] nFace, Vector2[] uv, int[] fMat, MeshFlags flags, Device dev)
			{
				List<Vertex> vl = new List<Vertex>();
				int[] nOf = new int[pos.Length];
				for (int i = 0; i < pos.Length; i++)
				{
					Vertex v = new Vertex();
					v.Position = pos[i];
					if (uv != null) { v.Tu = uv[i].X; v.Tv = uv[i].Y; }
					vl.Add(v);
					nOf[i] = -1;
				}
				Dictionary<long, int> split = new Dictionary<long, int>();
				List<int> idx = new List<int>(), attr = new List<int>();
				for (int f = 0; f < face.Length; f++)
				{
					int[] c = new int[face[f].Length];
					for (int k = 0; k < c.Length; k++)
					{
						int vi = face[f][k];
						c[k] = vi;
						if (nor == null) continue;
						int ni = nFace[f][k];
						long key = (long)vi << 32 | (uint)ni;
						if (nOf[vi] < 0) nOf[vi] = ni;
						else if (nOf[vi] != ni && !split.TryGetValue(key, out c[k]))
						{
							split[key] = c[k] = vl.Count;
							vl.Add(vl[vi]);
						}
						Vertex v = vl[c[k]];
						v.Normal = nor[ni];
						vl[c[k]] = v;
					}
					for (int k = 1; k + 1 < c.Length; k++)
					{
						idx.AddRange(new int[] { c[0], c[k], c[k + 1] });
						attr.Add(fMat[f]);
					}
				}
				VertexFormats fmt = VertexFormats.Position;
				if (nor != null) fmt |= VertexFormats.Normal;
				if (uv != null) fmt |= VertexFormats.Texture1;
				Mesh m = new Mesh(attr.Count, vl.Count, flags, fmt, dev);
				m.SetVertexBufferData(vl.ToArray(), LockFlags.None);
				m.SetIndexBufferData(idx.ToArray(), LockFlags.None);
				m.UnlockAttributeBuffer(attr.ToArray());
				return m;
			}
		}
	}
}
