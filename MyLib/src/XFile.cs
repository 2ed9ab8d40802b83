/*
 * Loads a Direct3D mesh from a file or a stream into the inherited mesh, mat and tex fields, and
 * keeps the texture names in texname. Both loaders add computed normals when the mesh lacks them.
 * They then hand the extended materials to LoadMaterial, which copies each material and loads its
 * texture. Dispose calls the base Dispose and then clears texname.
 */
using System;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace MyLib {

	// MyLib.XFile モデルオブジェクトを扱うクラス
	public class XFile : BaseObject {
		// テクスチャファイル名
		public string[] texname;

		public override bool Load(Device dev , string fname) {
			// Texture names are resolved against the model file's folder; taking the full path
			// first gives a directory even for a bare file name.
			string fdir = Path.GetDirectoryName( Path.GetFullPath( fname ) ) + "\\";
			// Xファイルの読み込み
			mesh = new Mesh[1];
			ExtendedMaterial[] eMat;
			mesh[0] = Mesh.FromFile( fname , MeshFlags.Managed , dev , out eMat );
			// バーテックスフォーマットの確認
			if( ( mesh[0].VertexFormat & VertexFormats.Normal ) == 0 ) {
				// 法線なしの場合は法線ありを改めて作成
				Mesh tmpMesh;
				// A mesh without normals is cloned with a normal slot added, and the normals are
				// computed; the original is disposed so only the new mesh remains in mesh[0].
				tmpMesh = mesh[0].Clone( mesh[0].Options.Value , mesh[0].VertexFormat | VertexFormats.Normal , dev );
				tmpMesh.ComputeNormals();
				mesh[0].Dispose();
				mesh[0] = tmpMesh;
			}
			// マテリアルの読み込み
			if( !LoadMaterial( dev , eMat , fdir ) ) {
				return false;
			}
			return true;
		}

		// メモリストリームからモデルデータを読み込む
		//
		// [in] dev		デバイスオブジェクト
		// [in] strm	ストリーム変数
		// [out] 戻り値	true:正常 false:異常
		public bool LoadStream( Device dev , Stream strm ) {
			// モデルの読み込み
			mesh = new Mesh[1];
			// A stream has no folder, so the null path passed below makes each texture name be
			// used as given.
			ExtendedMaterial[] eMat;
			mesh[0] = Mesh.FromStream( strm , MeshFlags.Managed , dev , out eMat );
			// バーテックスフォーマットの確認
			if( ( mesh[0].VertexFormat & VertexFormats.Normal ) == 0 ) {
				// 法線なしの場合は法線ありを改めて作成
				Mesh tmpMesh;
				tmpMesh = mesh[0].Clone( mesh[0].Options.Value , mesh[0].VertexFormat | VertexFormats.Normal , dev );
				tmpMesh.ComputeNormals();
				mesh[0].Dispose();
				mesh[0] = tmpMesh;
			}
			// マテリアルの読み込み
			if( !LoadMaterial( dev , eMat , null ) ) {
				return false;
			}
			return true;
		}

		// マテリアルと画像を読み込む
		//
		// [in] dev		デバイスオブジェクト
		// [in] eMat	マテリアル情報
		// [in] path	テクスチャのパス
		// [out] 戻り値	true:正常 false:異常
		private bool LoadMaterial( Device dev , ExtendedMaterial[] eMat , string path ) {
			bool ret = true;
			// With no materials, mat, tex and texname are left holding whatever they held before.
			if( eMat.Length > 0 ) {
				mat = new Material[eMat.Length];
				tex = new Texture[eMat.Length];
				texname = new string[eMat.Length];
				for( int i = 0 ; i < eMat.Length ; i++ ) {
					mat[i] = eMat[i].Material3D;
					tex[i] = null;
					texname[i] = eMat[i].TextureFilename;
					if( !string.IsNullOrEmpty( texname[i] ) ) {
						// テクスチャファイル名のセット
						string fname = path;
						if( string.IsNullOrEmpty( fname ) ) {
							fname = texname[i];
						} else {
							fname = fname + texname[i];
						}
						// テクスチャの読み込み
						try {
							tex[i] = TextureLoader.FromFile( dev , fname );
						} catch( Exception ) {
							tex[i] = null;
							ret = false;
						}
					}
				}
			}
			return ret;
		}

		// 解放
		public override void Dispose() {
			base.Dispose();
			texname = null;
		}
	}
}
