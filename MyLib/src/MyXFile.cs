/*
 * Reads a text mesh file line by line into public arrays and draws it with Direct3D. Load finds a
 * line starting with "Mesh " and reads its vertices and face indices. It then scans the optional
 * material, normal and texture coordinate blocks until it reaches the closing brace with matching
 * indentation. StrToVec3, ToInt and ToFloat cut numbers off the front of each line. Draw turns
 * each face into a triangle fan from the arrays Load filled, so Load must run first, and Dispose
 * releases the textures and clears the arrays.
 */
using System;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace MyLib {
	// 自作Xファイルモデル表示クラス
	public class MyXFile {
		// 頂点情報
		public Vector3[] Vertex;
		// 法線ベクトル
		public Vector3[] Normal;
		// 頂点インデックス 配列要素[0]は使わない
		public uint[,] VerIdx;
		// 法線インデックス 配列要素[0]は使わない
		public uint[,] NorIdx;
		// マテリアル
		public Material[] Mat;
		// マテリアルリスト
		public uint[] MatList;
		// テクスチャ
		public Texture[] Tex;
		// テクスチャUV
		public Vector2[] TexCoord;
		// テクスチャファイル名
		public string[] TexName;
		// テクスチャ相対ディレクトリ
		public string fdir;

		// コンストラクタ

		public MyXFile() {
		}
		public MyXFile( string fname ) {
			// No device is passed, so texture file names are read but every Tex entry stays null.
			Load( fname , null );
		}

		// 自作Xファイルの読み込み
		public bool Load( string fname , Device dev ) {
			// Becomes false only when a texture file fails to load; malformed numbers or lines
			// make the parsing calls throw instead.
			bool ret = true;
			string str;
			int i , j , k , l;
			StreamReader strm = null;
			// テクスチャ相対ディレクトリの決定
			fdir = Path.GetDirectoryName( fname ) + "\\";
			// 自作Xファイルを開く
			strm = new StreamReader( fname );
			// ファイルの終りまで繰り返し
			while( !strm.EndOfStream ) {
				// 1行読み込み
				str = strm.ReadLine();
				// Meshデータの始りか確認
				if( str.Trim().StartsWith( "Mesh " ) ) {
					// Meshデータの始りを検出した場合
					// インデント文字数を数える
					i = 0;
					// Counts leading spaces so the Mesh block's closing brace can be recognised by
					// its exact indentation; "  Mesh {" gives i = 2 and strMeshEnd "  }". Tabs are
					// not counted.
					while( str.Substring( i , 1 ) == " " ) {
						i++;
					}
					// Meshデータの終りを表す文字列
					string strMeshEnd = str.Substring( 0 , i ) + "}";
					// 頂点数
					str = strm.ReadLine().Trim();
					ToInt( str , out l );
					Vertex = new Vector3[l];
					// 頂点座標
					for( i = 0 ; i < l ; i++ ) {
						str = strm.ReadLine().Trim();
						StrToVec3( str , out Vertex[i] );
					}
					// 頂点インデックスのインデックス数
					do {
						str = strm.ReadLine().Trim();
					} while( string.IsNullOrEmpty( str ) );
					ToInt( str , out l );
					// Column 0 holds the face's vertex count and columns 1 to 4 hold its indices,
					// so a row fits at most four vertices.
					VerIdx = new uint[l , 5];
					// 頂点インデックス
					for( i = 0 ; i < l ; i++ ) {
						str = strm.ReadLine().Trim();
						// The count comes from the first character only, so it must be a single
						// digit; for "3;0,1,2;," this gives 3, and k = 2 then skips the digit and
						// its ';'.
						VerIdx[i , 0] = Convert.ToUInt32( str.Substring( 0 , 1 ) );
						k = 2;
						for( j = 0 ; j < VerIdx[i , 0] ; j++ ) {
							int m;
							int n = ToInt( str.Substring( k ) , out m );
							VerIdx[i , j + 1] = (uint)m;
							// ToInt returns the number of characters it consumed, and the extra 1
							// skips the following ',' or ';'. In the example above, k goes 2, 4, 6
							// while reading indices 0, 1 and 2.
							k += n + 1;
						}
					}
					// 次のデータを読む
					str = strm.ReadLine();
					// Meshデータの終りまで繰り返し
					while( str != strMeshEnd ) {
						// The untrimmed line has already been compared with strMeshEnd; trimming
						// here lets the block keywords match at any indentation.
						str = str.Trim();
						// マテリアルデータの始りか確認
						if( str.StartsWith( "MeshMaterialList" ) ) {
							// マテリアルデータの始りを検出した場合
							// マテリアル数の取得
							str = strm.ReadLine().Trim();
							// The material count sizes Mat, Tex and TexName together, so one
							// MatList value indexes all three.
							ToInt( str , out l );
							Mat = new Material[l];
							Tex = new Texture[l];
							TexName = new string[l];
							// マテリアルリスト数の取得
							str = strm.ReadLine().Trim();
							ToInt( str , out l );
							MatList = new uint[l];
							// マテリアルリストの取得
							for( i = 0 ; i < MatList.Length ; i++ ) {
								str = strm.ReadLine().Trim();
								ToInt( str , out k );
								MatList[i] = (uint)k;
							}
							// マテリアルと画像の取得
							for( i = 0 ; i < Mat.Length ; i++ ) {
								// マテリアル情報かもしれない行を取得
								do {
									// Skips blank lines up to the line that opens the material;
									// its text is not checked.
									str = strm.ReadLine().Trim();
								} while( string.IsNullOrEmpty( str ) );
								// マテリアルの取得
								str = strm.ReadLine().Trim();
								k = 0;
								float a , r , g , b;
								// Each ToFloat returns the length of the number, and l + 1 steps
								// over its separator to the next colour component.
								l = ToFloat( str.Substring( k ) , out r );
								k += l + 1;
								l = ToFloat( str.Substring( k ) , out g );
								k += l + 1;
								l = ToFloat( str.Substring( k ) , out b );
								k += l + 1;
								l = ToFloat( str.Substring( k ) , out a );
								Mat[i].DiffuseColor = new ColorValue( r , g , b , a );
								// スペキュラーのシャープネス
								str = strm.ReadLine().Trim();
								ToFloat( str , out a );
								Mat[i].SpecularSharpness = a;
								// スペキュラーの色
								str = strm.ReadLine().Trim();
								k = 0;
								l = ToFloat( str.Substring( k ) , out r );
								k += l + 1;
								l = ToFloat( str.Substring( k ) , out g );
								k += l + 1;
								l = ToFloat( str.Substring( k ) , out b );
								// The specular and emissive lines carry three components, so alpha
								// is fixed at 1.
								Mat[i].SpecularColor = new ColorValue( r , g , b , 1.0f );
								// エミッシブの色
								str = strm.ReadLine().Trim();
								k = 0;
								l = ToFloat( str.Substring( k ) , out r );
								k += l + 1;
								l = ToFloat( str.Substring( k ) , out g );
								k += l + 1;
								l = ToFloat( str.Substring( k ) , out b );
								Mat[i].EmissiveColor = new ColorValue( r , g , b , 1.0f );
								// テクスチャファイル名かもしれない行を取得
								do {
									str = strm.ReadLine().Trim();
								} while( string.IsNullOrEmpty( str ) );
								// テクスチャ名を取得
								if( str.StartsWith( "TextureFilename" ) ) {
									// テクスチャファイル名の始りを検出した場合
									// テクスチャファイル名の取得
									str = strm.ReadLine().Trim();
									// Scans from index 1, past the opening quote, to the closing
									// quote; for "\"tex.png\";" j stops at 8 and TexName becomes
									// tex.png.
									j = 1;
									while( str.Substring( j , 1 ) != "\"" ) {
										j++;
									}
									TexName[i] = str.Substring( 1 , j - 1 );
									// テクスチャファイルの読み込み
									if( dev != null ) {
										try {
											string texfname = fdir;
											// Path.GetDirectoryName returns an empty string for a
											// bare file name, which leaves fdir as a lone
											// backslash; the texture name is then used as is.
											if( texfname == "\\" ) {
												texfname = TexName[i];
											} else {
												texfname = texfname + TexName[i];
											}
											Tex[i] = TextureLoader.FromFile( dev , texfname );
										} catch( Direct3DXException ) {
											// A failed texture leaves an empty name and a null
											// entry, so Draw binds no texture for that material,
											// and Load returns false while still reading the rest.
											Tex[i] = null;
											TexName[i] = "";
											ret = false;
										}
									} else {
										Tex[i] = null;
									}
									// 未使用データを読み捨て
									strm.ReadLine();
									strm.ReadLine();
								} else {
									// Without a TextureFilename block, the line just read is
									// consumed and the material gets no texture.
									Tex[i] = null;
									TexName[i] = "";
								}
							}
							// 次のデータを読む
							do {
								// The non-blank line read here falls through to the MeshNormals
								// and MeshTextureCoords checks below rather than being replaced at
								// the end of the loop.
								str = strm.ReadLine().Trim();
							} while( string.IsNullOrEmpty( str ) );
						}
						// 法線ベクトルデータの始り(かもしれない)か確認
						if( str.StartsWith( "MeshNormals" ) ) {
							// 法線ベクトルデータの始りを検出した場合
							// 法線ベクトル数の取得
							str = strm.ReadLine().Trim();
							ToInt( str , out l );
							Normal = new Vector3[l];
							// 法線ベクトルの取得
							for( i = 0 ; i < Normal.Length ; i++ ) {
								str = strm.ReadLine().Trim();
								StrToVec3( str , out Normal[i] );
							}
							// 法線インデックスのインデックス数
							do {
								str = strm.ReadLine().Trim();
							} while( string.IsNullOrEmpty( str ) );
							ToInt( str , out l );
							// Same layout as VerIdx, so row i of NorIdx pairs with row i of VerIdx
							// in Draw.
							NorIdx = new uint[l , 5];
							// 法線インデックス
							for( i = 0 ; i < l ; i++ ) {
								str = strm.ReadLine().Trim();
								NorIdx[i , 0] = Convert.ToUInt32( str.Substring( 0 , 1 ) );
								k = 2;
								for( j = 0 ; j < NorIdx[i , 0] ; j++ ) {
									int m;
									int n = ToInt( str.Substring( k ) , out m );
									NorIdx[i , j + 1] = (uint)m;
									k += n + 1;
								}
							}
							// 終端のブレース読み捨て
							strm.ReadLine();
						}
						// テクスチャUVデータの始り(かもしれない)か確認
						if( str.StartsWith( "MeshTextureCoords" ) ) {
							// テクスチャUVデータの始りを検出した場合
							// UV数の取得
							str = strm.ReadLine().Trim();
							ToInt( str , out l );
							TexCoord = new Vector2[l];
							// UVの取得
							for( i = 0 ; i < TexCoord.Length ; i++ ) {
								str = strm.ReadLine().Trim();
								// Reads u and then v; j + 1 skips the separator between them.
								j = ToFloat( str , out TexCoord[i].X );
								ToFloat( str.Substring( j + 1 ) , out TexCoord[i].Y );
							}
							// 終端のブレース読み捨て
							strm.ReadLine();
						}
						// 次のデータを読む
						str = strm.ReadLine();
					}
				}
			}
			// 自作Xファイルを閉じる
			strm.Close();
			return ret;
		}

		// 自作Xファイルの描画
		public void Draw( Device dev ) {
			dev.VertexFormat = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1;
			// Vertex and VerIdx must be filled; normals, UVs and materials are applied only when
			// their arrays were loaded.
			for( int i = 0 ; i < VerIdx.GetLength( 0 ) ; i++ ) {
				CustomVertex.PositionNormalTextured[] Face = new CustomVertex.PositionNormalTextured[VerIdx[i , 0]];
				for( int j = 0 ; j < VerIdx[i , 0] ; j++ ) {
					Face[j].Position = Vertex[VerIdx[i , j + 1]];
					if( NorIdx != null ) {
						Face[j].Normal = Normal[NorIdx[i , j + 1]];
					}
					if( TexCoord != null ) {
						// UVs are looked up by vertex index, so TexCoord must run parallel to
						// Vertex.
						Face[j].Tu = TexCoord[VerIdx[i , j + 1]].X;
						Face[j].Tv = TexCoord[VerIdx[i , j + 1]].Y;
					}
				}
				if( MatList != null ) {
					// MatList holds one material number per face, which indexes both Mat and Tex.
					dev.Material = Mat[MatList[i]];
					dev.SetTexture( 0 , Tex[MatList[i]] );
				}
				// VerIdx[i, 0] / 2 gives the fan's triangle count for the three- and four-vertex
				// faces a row can hold: 3 / 2 = 1 and 4 / 2 = 2, matching n - 2.
				dev.DrawUserPrimitives( PrimitiveType.TriangleFan , (int)( VerIdx[i , 0] / 2 ) , Face );
			}
		}

		// リソースの解放
		public void Dispose() {
			Vertex = null;
			Normal = null;
			VerIdx = null;
			NorIdx = null;
			Mat = null;
			MatList = null;
			TexCoord = null;
			TexName = null;
			fdir = "";
			// Textures are disposed one by one, while the other arrays only drop their references.
			if( Tex != null ) {
				for( int i = 0 ; i < Tex.Length ; i++ ) {
					if( Tex[i] != null ) {
						Tex[i].Dispose();
						Tex[i] = null;
					}
				}
				Tex = null;
			}
		}

		// ;で区切られた3つの単精度浮動小数点数をVector3構造体にして返す
		//
		// [in] str	;で区切られた文字列
		// [out] vec	浮動小数点数を格納する構造体
		private static void StrToVec3( string str , out Vector3 vec ) {
			int i = 0;
			// Scans to each ';' in turn and parses the text between them with the invariant
			// culture, so '.' is the decimal point; "1.5;-2;0.25;," gives (1.5, -2, 0.25). A line
			// with fewer than three ';' makes Substring throw.
			while( str.Substring( i , 1 ) != ";" ) {
				i++;
			}
			vec.X = Convert.ToSingle( str.Substring( 0 , i ) , System.Globalization.CultureInfo.InvariantCulture );
			int j = i + 1;
			i++;
			while( str.Substring( i , 1 ) != ";" ) {
				i++;
			}
			vec.Y = Convert.ToSingle( str.Substring( j , i - j ) , System.Globalization.CultureInfo.InvariantCulture );
			j = i + 1;
			i++;
			while( str.Substring( i , 1 ) != ";" ) {
				i++;
			}
			vec.Z = Convert.ToSingle( str.Substring( j , i - j ) , System.Globalization.CultureInfo.InvariantCulture );
		}

		// ;または,で終端された整数値を読み込む
		//
		// [in] str	;または,で終端された文字列
		// [out] ret	整数値
		// [in] 戻り値	読み込んだ文字数
		private static int ToInt( string str , out int ret ) {
			int i = 0;
			// Stops at the first ';' or ',' and returns its position, which equals the number of
			// characters parsed; "12;" sets ret = 12 and returns 2.
			while( str.Substring( i , 1 ) != ";" && str.Substring( i , 1 ) != "," ) {
				i++;
			}
			ret = Convert.ToInt32( str.Substring( 0 , i ) );
			return i;
		}

		// ;または,で終端された単精度浮動小数点値を読み込む
		//
		// [in] str	;または,で終端された文字列
		// [out] ret	単精度浮動小数点値
		// [in] 戻り値	読み込んだ文字数
		private static int ToFloat( string str , out float ret ) {
			int i = 0;
			// Same scan as ToInt but parses a float with the invariant culture; "0.800000;"
			// returns 8.
			while( str.Substring( i , 1 ) != ";" && str.Substring( i , 1 ) != "," ) {
				i++;
			}
			ret = Convert.ToSingle( str.Substring( 0 , i ) , System.Globalization.CultureInfo.InvariantCulture );
			return i;
		}

	}

}
