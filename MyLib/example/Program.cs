/*
 * Loads a single .mqo or .x file through MyLib without a Direct3D device and prints vertex, face
 * and material texture details. It returns 1 on a wrong argument count or any exception and 0 on
 * success.
 */
using System;
using System.IO;
using MyLib;

namespace MyLibExample
{
	// MyLibの使い方の例: コマンドラインで指定した.mqoまたは.xファイルを読み、中身を表示する
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("使い方: MyLibExample ファイル名(.mqo または .x)");
				return 1;
			}
			try
			{
				if (Path.GetExtension(args[0]).ToLower() == ".x")
				{
					MyXFile x = new MyXFile();
					x.Load(args[0], null);	// デバイスなし（テクスチャは読まない）
					// The face count is the first dimension of the VerIdx index array.
					Console.WriteLine("メッシュ: 頂点 {0}, 面 {1}", x.Vertex.Length, x.VerIdx.GetLength(0));
					// The Mat null check lets a file without materials list nothing.
					for (int i = 0; x.Mat != null && i < x.Mat.Length; i++)
						Console.WriteLine("マテリアル {0}: テクスチャ {1}", i, x.TexName[i]);
				}
				else
				{
					Mqo mqo = new Mqo();
					mqo.Load(null, args[0], null);	// デバイスなし（テクスチャは読まない）
					foreach (MqoObject o in mqo.Obj)
						Console.WriteLine("オブジェクト {0}: 頂点 {1}, 面 {2}", o.name, o.vertex.Length, o.face.Length);
					// A null Mat is replaced by an empty array, so the loop simply does nothing.
					foreach (MqoMaterial m in mqo.Mat ?? new MqoMaterial[0])
						Console.WriteLine("マテリアル {0}: テクスチャ {1}", m.name, m.tex_name);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return 1;
			}
			return 0;
		}
	}
}
