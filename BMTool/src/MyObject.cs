/*
 * Loads a model mesh from an MQO file, an X file or a stream through loader objects, moves their
 * meshes, materials and textures into the BaseObject fields, and draws the model. Each loader also
 * copies the texture names and sets isDisplay: one flag per mesh for MQO input, and a single flag
 * for X input. Draw checks that flag per mesh before drawing every material subset. Failures are
 * shown in a message box and reported as false.
 */
using System;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using MyLib;

namespace BMTool
{
    //モデルオブジェクト
    public class MyObject : BaseObject
    {
        // 描画サブセットを表示するかどうか
        public bool[] isDisplay;
        // テクスチャ名
        public string[] texName;
        // メッシュ名
        public string[] meshName;

        // ファイル読み込み
        // [dev]デバイス
        // [fname]読み込むMQOファイル
        public override bool  Load(Device dev, string fname)
        {
 	        bool   flg = true;  // フラグ

            try
            {
                MqoMesh mesh = new MqoMesh();
                // A false result from the loader is turned into an exception so that the catch
                // below shows it.
                if (!mesh.Load(dev, fname))
                    throw new Exception("テクスチャ画像が見つかりません");
                base.mesh = mesh.mesh;
                base.mat = mesh.mat;
                base.tex = mesh.tex;

                // Texture names are copied element by element into a new array.
                texName = new string[mesh.texname.Length];
                for (int i = 0; i < texName.Length; i++) 
                    texName[i] = mesh.texname[i];

                // Every mesh starts out visible.
                isDisplay = new bool[base.mesh.Length];
                for (int i = 0; i < isDisplay.Length; i++) 
                    isDisplay[i] = true;
            }
            catch (System.IO.FileNotFoundException )
            {
                // A missing file gets its own message; any other failure shows the exception's
                // text.
                System.Windows.Forms.MessageBox.Show("オブジェクトファイルが見つかりません");
                flg = false;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                flg = false;
            }
            return flg;
        }

        // Xファイル読み込み
        // [dev]デバイス
        // [fname]読み込むXファイル
        public bool LoadX(Device dev, string fname)
        {
            bool flg = true;  // フラグ

            try
            {
                XFile mesh = new XFile();
                if (!mesh.Load(dev, fname))
                    throw new Exception("テクスチャ画像が見つかりません");
                base.mesh = mesh.mesh;
                base.mat = mesh.mat;
                base.tex = mesh.tex;

                texName = new string[mesh.texname.Length];
                for (int i = 0; i < texName.Length; i++)
                    texName[i] = mesh.texname[i];

                // X input gets only one display flag.
                isDisplay = new bool[1];
                isDisplay[0] = true;
            }
            catch (System.IO.FileNotFoundException)
            {
                System.Windows.Forms.MessageBox.Show("オブジェクトファイルが見つかりません");
                flg = false;
            }
            catch (Exception e)
            {
                // The texture failure thrown above is recognised by its message text; every other
                // exception gets a generic message about an unreadable or animated X file.
                if (e.Message == "テクスチャ画像が見つかりません")
                    System.Windows.Forms.MessageBox.Show(e.Message);
                else
                    System.Windows.Forms.MessageBox.Show("Xファイルが読み込めません。\n" +
                                                         "ファイルがXファイルでないか、アニメーション付のXファイルである可能性があります。");
                flg = false;
            }
            return flg;
        }

        // ファイルストリーム読み込み
        // [dev]デバイス
        // [stream]読み込むストリーム
        public bool LoadStream(Device dev, Stream stream)
        {
            // Same MQO path as Load but reading from an open stream; there is no separate message
            // for a missing file here.
            bool flg = true;  // フラグ

            try
            {
                MqoMesh mesh = new MqoMesh();
                if (!mesh.LoadStream(dev, stream))
                    throw new Exception("テクスチャ画像が見つかりません");

                base.mesh = mesh.mesh;
                base.mat = mesh.mat;
                base.tex = mesh.tex;

                texName = new string[mesh.texname.Length];
                for (int i = 0; i < texName.Length; i++)
                    texName[i] = mesh.texname[i];

                isDisplay = new bool[base.mesh.Length];
                for (int i = 0; i < isDisplay.Length; i++)
                    isDisplay[i] = true;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                flg = false;
            }
            return flg;
        }
                
        // 描画
        // [dev]デバイス
        public override void Draw(Device dev)
        {
            // Each visible mesh is drawn subset by subset using the same mat and tex arrays, with
            // subset i paired with material i and texture i.
            for (int m = 0; m < mesh.Length; m++)
            {
                if (isDisplay[m])
                {
                    for (int i = 0; i < mat.Length; i++)
                    {
                        // Material and texture are set before each DrawSubset because the device
                        // applies its current state to the next draw.
                        dev.Material = mat[i];             // マテリアルセット
                        dev.SetTexture(0, tex[i]);         // テクスチャセット

                        mesh[m].DrawSubset(i);             // 描画
                    }
                }
            }
        }

        // 破棄
        public override void  Dispose()
        {
 	        // Base cleanup runs first, then the name and flag arrays are released.
 	        base.Dispose();
 	        texName = null; 
        	isDisplay = null; 
        }
    }
}
