/*
 * Parses a Metasequoia text document line by line into header, material and object records, and
 * turns them into Direct3D drawing. Mqo.Load walks the top-level blocks and hands each material
 * line to LoadMaterial and each object block to LoadObject. Small scanners return how many
 * characters they consumed, so each caller can advance its position. Mqo.Draw renders the parsed
 * faces directly as triangle fans, while MqoMesh parses through Mqo without a device, welds
 * vertices, splits faces into triangles and builds one Mesh per object with shared textures.
 * BaseObject draws and releases those meshes subset by subset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.DirectX.Direct3D;

namespace MyLib
{
    /// <summary>
    /// メタセコイア形式.mqoファイルを扱うクラス
    /// </summary>
    public class Mqo : IDisposable
    {
        /// <summary>
        /// Filled by Load from the line after the signature line.
        /// </summary>
        public MqoHeader Header;

        /// <summary>
        /// One entry per line of the Material block, indexed by each face's material number; stays
        /// null when the file has no Material block.
        /// </summary>
        public MqoMaterial[] Mat;

        /// <summary>
        /// Objects in the order their blocks appear in the file.
        /// </summary>
        public MqoObject[] Obj;

        /// <summary>
        /// mqoファイルを保存しているディレクトリ名。システムへの相対パスで記録される
        /// </summary>
        public string fdir;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Mqo()
        {
            Header = null;
            Mat = null;
            Obj = null;
            fdir = "";
        }

        /// <summary>
        /// ダブルクォートで囲まれた名前を取り出す
        /// </summary>
        private static int GetName(string str, out string ret)
        {
            // Expects the opening quote at index 0 and scans from index 1 to the next quote,
            // returning the index just past the closing quote. Example: for "\"box\" x" the quote
            // is found at 4, the name is box and 5 is returned.
            int pos = 1;
            while (str.Substring(pos, 1) != "\"")
            {
                pos++;
            }
            ret = str.Substring(1, pos - 1);
            return pos + 1;
        }

        /// <summary>
        /// 文字列を任意の数だけint型に変換
        /// </summary>
        private static int ToInt(string str, ref int[] ret)
        {
            // Skips the opening character at index 0, the parenthesis, then reads one number per
            // element of ret, each ending at a space or ')'. The result is the index just past the
            // last terminator: for "(3 5)" with two elements it is 5, the full length of the
            // group, which callers add to their position.
            int start = 1;
            int end;

            for (int i = 0; i < ret.Length; i++)
            {
                end = start;
                while (str.Substring(end, 1) != " " && str.Substring(end, 1) != ")")
                {
                    end++;
                }
                ret[i] = Convert.ToInt32(str.Substring(start, end - start));
                start = end + 1;
            }
            return start;
        }

        /// <summary>
        /// 文字列からint型の値を取り出す。1つ専用
        /// </summary>
        private static int ToInt(string str, ref int ret)
        {
            // Unlike the array form, the number starts at index 0 and must be followed by a space;
            // for "2 {" pos stops at 1, ret becomes 2 and the index of that space is returned.
            int pos = 1;
            while (str.Substring(pos, 1) != " ")
            {
                pos++;
            }
            ret = Convert.ToInt32(str.Substring(0, pos));
            return pos;
        }

        /// <summary>
        /// 文字列を任意の数だけfloat型に変換
        /// </summary>
        private static int ToFloat(string str, ref float[] ret)
        {
            // Scans the same way as the int array form and parses with the invariant culture, so
            // '.' is the decimal point whatever the system locale; "(1 0.5 0 1)" with four
            // elements gives 1, 0.5, 0, 1 and returns 11.
            int start = 1;
            int end;

            for (int i = 0; i < ret.Length; i++)
            {
                end = start;
                while (str.Substring(end, 1) != " " && str.Substring(end, 1) != ")")
                {
                    end++;
                }
                ret[i] = Convert.ToSingle(str.Substring(start, end - start), System.Globalization.CultureInfo.InvariantCulture);
                start = end + 1;
            }
            return start;
        }

        /// <summary>
        /// 文字列からVector3型の値を取り出す
        /// </summary>
        private static int ToVec3(string str, ref Microsoft.DirectX.Vector3 ret)
        {
            // X and Y must each be followed by a space, while Z runs to the end of the string, so
            // the input must hold exactly three space-separated numbers with nothing after them;
            // "1 2.5 -3" gives X=1, Y=2.5, Z=-3 and returns 6, the start of Z.
            int start, end;
            start = end = 0;

            while (str.Substring(end, 1) != " ")
            {
                end++;
            }
            ret.X = Convert.ToSingle(str.Substring(start, end - start), System.Globalization.CultureInfo.InvariantCulture);

            start = end + 1;
            end = start;
            while (str.Substring(end, 1) != " ")
            {
                end++;
            }
            ret.Y = Convert.ToSingle(str.Substring(start, end - start), System.Globalization.CultureInfo.InvariantCulture);

            start = end + 1;
            ret.Z = Convert.ToSingle(str.Substring(start, str.Length - start), System.Globalization.CultureInfo.InvariantCulture);
            return start;
        }

        /// <summary>
        /// Reads the named file when fname is non-empty, otherwise strm. Parse errors throw instead
        /// of returning false, so any value returned is true. Textures are loaded only when dev is
        /// non-null.
        /// </summary>
        public bool Load(Microsoft.DirectX.Direct3D.Device dev, string fname, Stream strm)
        {
            bool ret = true;
            StreamReader sr = null; //FileStreamを開く
            string str = "";        //読み込んだ行を一時保存する（先読み等に利用)
            string fdirStr = null;  //.mqoファイルを保存しているディレクトリ
            List<MqoObject> objLst = new List<MqoObject>();

            if (!string.IsNullOrEmpty(fname))
            {
                // Texture names are appended to this directory, which ends in a backslash; stream
                // input leaves it null, and texture names are then used as written.
                fdirStr = Path.GetDirectoryName(Path.GetFullPath(fname)) + "\\";
            }

            if (string.IsNullOrEmpty(fname))
            {
                sr = new StreamReader(strm);
            }
            else
            {
                sr = new StreamReader(fname);
            }
            //先頭行
            str = sr.ReadLine(); // "Metasequoia Document"
            // The first line must equal the signature exactly, with no extra spaces.
            if (str != "Metasequoia Document")
            {
                sr.Close();
                throw new System.Exception("MQOファイルではありません");
            }
            //ヘッダ部
            Header = new MqoHeader();
            str = sr.ReadLine();
            // The fixed offsets fit a line shaped like "Format Text Ver 1.0": characters 7 to 10
            // give "Text", and everything from index 16 gives 1.0.
            Header.format = str.Substring(7, 4);
            Header.version = Convert.ToSingle(str.Substring(16), System.Globalization.CultureInfo.InvariantCulture);
            // Reading continues until a line starts with "Eof". Lines that match none of the
            // branches, such as the contents of the Scene block, are passed over.
            while (!str.StartsWith("Eof"))
            {
                str = sr.ReadLine();
                if (str.StartsWith("Scene")) // "Scene{"
                {
                }
                else if (str.StartsWith("Material")) // "Material xx {"
                {
                    int matLength = 0;
                    // "Material 2 {" leaves "2 {" after the 9-character prefix, giving a count of
                    // 2, and each of the next two lines describes one material.
                    ToInt(str.Substring(9), ref matLength);
                    Mat = new MqoMaterial[matLength];
                    for (int i = 0; i < matLength; i++)
                    {
                        // A false result, which includes a texture that failed to load, aborts the
                        // whole load with an exception.
                        if (!LoadMaterial(out Mat[i], sr.ReadLine(), dev, fdirStr))
                        {
                            sr.Close();
                            throw new System.Exception("MQOファイル内のマテリアルが読み込めません");
                        }
                    }
                    sr.ReadLine();//最後の"}"の分飛ばす
                }
                else if (str.StartsWith("Object")) // "Object xxx {"
                {
                    // The name follows the 7-character "Object " prefix, so GetName finds its
                    // opening quote at index 0 of that substring.
                    MqoObject obj = new MqoObject(); 　//オブジェクト情報
                                                       //名前はここで取得
                    GetName(str.Substring(7), out obj.name);
                    // LoadObject consumes the object's lines from the same reader, so this loop
                    // resumes after them.
                    if (!LoadObject(ref obj, sr))
                    {
                        sr.Close();
                        throw new System.Exception("MQOファイル内のオブジェクトが読み込めません");
                    }
                    objLst.Add(obj);
                }
            }
            // パラメータをセット
            Obj = new MqoObject[objLst.Count];
            for (int i = 0; i < Obj.Length; i++)
            {
                Obj[i] = objLst[i];
            }
            sr.Close();
            return ret;
        }

        /// <summary>
        /// Material要素を読み込む
        /// </summary>
        private bool LoadMaterial(out MqoMaterial mMat, string str, Microsoft.DirectX.Direct3D.Device dev, string fdir)
        {
            // Parses one material line: a quoted name followed by key(value) entries separated by
            // single spaces. Each branch advances pos past the key, its parenthesized part and one
            // space, and characters that match no key are skipped one at a time. Returns false
            // only when a texture fails to load.
            mMat = new MqoMaterial();
            bool ret = true;
            int pos = 1;
            int cut;
            //name
            cut = GetName(str.Substring(pos), out mMat.name);
            // Starting pos at 1 skips one character before the opening quote; cut lands just past
            // the closing quote, and the extra 1 steps over the following space.
            pos += cut + 1;
            while (pos < str.Length)
            {
                string tmp = str.Substring(pos);
                if (tmp.StartsWith("shader"))
                {
                    int[] pvalue = new int[1];
                    cut = ToInt(tmp.Substring(6), ref pvalue);
                    mMat.shader = pvalue[0];
                    // For "shader(3) col(...)", tmp.Substring(6) is "(3) col(...)" and cut is 3,
                    // so pos moves 6 + 3 + 1 = 10 characters to the start of "col".
                    pos += 6 + cut + 1;
                }
                else if (tmp.StartsWith("vcol"))
                {
                    int[] pvalue = new int[1];
                    cut = ToInt(tmp.Substring(4), ref pvalue);
                    mMat.vcol = pvalue[0];
                    pos += 4 + cut + 1;
                }
                else if (tmp.StartsWith("col"))
                {
                    float[] pvalue = new float[4];
                    cut = ToFloat(tmp.Substring(3), ref pvalue);
                    // The four floats are read as red, green, blue and alpha.
                    mMat.col = new Microsoft.DirectX.Direct3D.ColorValue(pvalue[0], pvalue[1], pvalue[2], pvalue[3]);
                    pos += 3 + cut + 1;
                }
                else if (tmp.StartsWith("dif"))
                {
                    float[] pvalue = new float[1];
                    cut = ToFloat(tmp.Substring(3), ref pvalue);
                    mMat.dif = pvalue[0];
                    pos += 3 + cut + 1;
                }
                else if (tmp.StartsWith("amb"))
                {
                    float[] pvalue = new float[1];
                    cut = ToFloat(tmp.Substring(3), ref pvalue);
                    mMat.amb = pvalue[0];
                    pos += 3 + cut + 1;
                }
                else if (tmp.StartsWith("emi"))
                {
                    float[] pvalue = new float[1];
                    cut = ToFloat(tmp.Substring(3), ref pvalue);
                    mMat.emi = pvalue[0];
                    pos += 3 + cut + 1;
                }
                else if (tmp.StartsWith("spc"))
                {
                    float[] pvalue = new float[1];
                    cut = ToFloat(tmp.Substring(3), ref pvalue);
                    mMat.spc = pvalue[0];
                    pos += 3 + cut + 1;
                }
                else if (tmp.StartsWith("power"))
                {
                    float[] pvalue = new float[1];
                    cut = ToFloat(tmp.Substring(5), ref pvalue);
                    mMat.power = pvalue[0];
                    pos += 5 + cut + 1;
                }
                else if (tmp.StartsWith("tex"))
                {
                    // Substring(4) starts at the quote after "tex(", so cut covers the quoted
                    // name; the advance of 5 + cut + 1 is the four prefix characters, the name,
                    // the closing parenthesis and the space.
                    cut = GetName(tmp.Substring(4), out mMat.tex_name);
                    // With a null device only the name is kept; MqoMesh passes null and loads
                    // textures itself.
                    if (dev != null)
                    {
                        string FName = fdir;
                        if (string.IsNullOrEmpty(FName))
                        {
                            FName = mMat.tex_name;
                        }
                        else
                        {
                            FName += mMat.tex_name;
                        }
                        try
                        {
                            mMat.tex = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(dev, FName);
                        }
                        catch (Microsoft.DirectX.Direct3D.Direct3DXException e)
                        {
                            mMat.tex = null;
                            // ret becomes false, which makes Load throw after this line is parsed.
                            System.Windows.Forms.MessageBox.Show(e.ToString());
                            ret = false;
                        }
                    }
                    pos += 5 + cut + 1;
                }
                else if (tmp.StartsWith("aplane"))
                {
                    cut = GetName(tmp.Substring(7), out mMat.aplane);
                    // The prefix "aplane(" is 7 characters, so 8 + cut + 1 covers the prefix, the
                    // quoted name, ')' and the space, as for tex.
                    pos += 8 + cut + 1;
                }
                else if (tmp.StartsWith("bump"))
                {
                    cut = GetName(tmp.Substring(5), out mMat.bump);
                    pos += 6 + cut + 1;
                }
                else if (tmp.StartsWith("proj_type"))
                {
                    int[] pvalue = new int[1];
                    cut = ToInt(tmp.Substring(9), ref pvalue);
                    mMat.proj_type = pvalue[0];
                    pos += 9 + cut + 1;
                }
                else if (tmp.StartsWith("proj_pos"))
                {
                    float[] pvalue = new float[3];
                    cut = ToFloat(tmp.Substring(8), ref pvalue);
                    mMat.proj_pos = new Microsoft.DirectX.Vector3(pvalue[0], pvalue[1], pvalue[2]);
                    pos += 8 + cut + 1;
                }
                else if (tmp.StartsWith("proj_scale"))
                {
                    float[] pvalue = new float[3];
                    cut = ToFloat(tmp.Substring(10), ref pvalue);
                    mMat.proj_scale = new Microsoft.DirectX.Vector3(pvalue[0], pvalue[1], pvalue[2]);
                    pos += 10 + cut + 1;
                }
                else if (tmp.StartsWith("proj_angle"))
                {
                    float[] pvalue = new float[3];
                    cut = ToFloat(tmp.Substring(10), ref pvalue);
                    mMat.proj_angle = new Microsoft.DirectX.Vector3(pvalue[0], pvalue[1], pvalue[2]);
                    pos += 10 + cut + 1;
                }
                else
                {
                    // Unrecognized keys are passed over one character at a time instead of failing
                    // the line.
                    pos++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Object要素を読み込む
        /// </summary>
        private bool LoadObject(ref MqoObject mObj, StreamReader sr)
        {
            // Reads one object block from sr, starting after its header line. Each line loses its
            // first character before matching, and the loop ends at the first line that then
            // starts with '}'. Any exception, such as a malformed number, is caught, shown in a
            // message box and reported as false, which makes Load throw.
            bool ret = true;

            try
            {
                string str = "";
                // When the face block's closing line is one indent character followed by '}', that
                // line also ends this loop; the object's own closing brace is then read and passed
                // over by Load's loop.
                while (!str.StartsWith("}"))
                {
                    str = sr.ReadLine().Substring(1);
                    if (str.StartsWith("depth "))
                    {
                        mObj.depth = Convert.ToInt32(str.Substring(6));
                    }
                    else if (str.StartsWith("folding "))
                    {
                        mObj.folding = Convert.ToInt32(str.Substring(8));
                    }
                    else if (str.StartsWith("scale "))
                    {
                        ToVec3(str.Substring(6), ref mObj.scale);
                    }
                    else if (str.StartsWith("rotation "))
                    {
                        ToVec3(str.Substring(9), ref mObj.rot);
                    }
                    else if (str.StartsWith("translation "))
                    {
                        ToVec3(str.Substring(12), ref mObj.trans);
                    }
                    else if (str.StartsWith("patch "))
                    {
                        mObj.patch = Convert.ToInt32(str.Substring(6));
                    }
                    else if (str.StartsWith("segment "))
                    {
                        mObj.segment = Convert.ToInt32(str.Substring(8));
                    }
                    else if (str.StartsWith("visible "))
                    {
                        mObj.visible = Convert.ToInt32(str.Substring(8));
                    }
                    else if (str.StartsWith("locking "))
                    {
                        mObj.locking = Convert.ToInt32(str.Substring(8));
                    }
                    else if (str.StartsWith("shading "))
                    {
                        mObj.shading = Convert.ToInt32(str.Substring(8));
                    }
                    else if (str.StartsWith("facet "))
                    {
                        mObj.facet = Convert.ToSingle(str.Substring(6), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (str.StartsWith("color "))
                    {
                        Microsoft.DirectX.Vector3 tmp = new Microsoft.DirectX.Vector3(0, 0, 0);
                        ToVec3(str.Substring(6), ref tmp);
                        // The components are in the range 0 to 1 and are scaled and truncated to
                        // bytes; 0.5 becomes 127.
                        mObj.color = System.Drawing.Color.FromArgb((int)(tmp.X * 255), (int)(tmp.Y * 255), (int)(tmp.Z * 255));
                    }
                    else if (str.StartsWith("color_type "))
                    {
                        mObj.color_type = Convert.ToInt32(str.Substring(11));
                    }
                    else if (str.StartsWith("mirror "))
                    {
                        mObj.mirror = Convert.ToInt32(str.Substring(7));
                    }
                    else if (str.StartsWith("mirror_axis "))
                    {
                        mObj.mirror_axis = Convert.ToInt32(str.Substring(12));
                    }
                    else if (str.StartsWith("mirror_dis "))
                    {
                        mObj.mirror_dis = Convert.ToSingle(str.Substring(11), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (str.StartsWith("vertex "))
                    {
                        //頂点座標の数
                        int sz = 0;
                        // The count comes from text like "8 {", and exactly that many coordinate
                        // lines follow.
                        ToInt(str.Substring(7), ref sz);
                        // vertexの要素数を指定して配列を作成する
                        mObj.vertex = new Microsoft.DirectX.Vector3[sz];
                        for (int i = 0; i < sz; i++)
                        {
                            // 頂点座標
                            str = sr.ReadLine();
                            // Vertex lines lose two leading characters, and the rest must be
                            // exactly three numbers for ToVec3.
                            ToVec3(str.Substring(2), ref mObj.vertex[i]);
                            // Example: (100, 50, 200) in the file becomes (1, 0.5, -2) after
                            // scaling and negating Z.
                            mObj.vertex[i] *= 0.01f;        //なんかでかかったので調整
                            mObj.vertex[i].Z = -mObj.vertex[i].Z;   //左手→右手系
                        }
                        sr.ReadLine();  // 閉じ括弧'}'の読み飛ばし
                    }
                    else if (str.StartsWith("BVertex "))
                    {
                        // 読み飛ばし
                    }
                    else if (str.StartsWith("face "))
                    {
                        //面の数
                        int fsz = 0;
                        ToInt(str.Substring(5), ref fsz);
                        // ver and material come from each face line; a face without an M entry
                        // keeps material 0 from the MqoFace constructor.
                        mObj.face = new MqoFace[fsz];
                        for (int i = 0; i < fsz; i++)
                        {
                            mObj.face[i] = new MqoFace();
                            str = sr.ReadLine().Substring(2);
                            // The corner count is read from the first character alone, and pos = 2
                            // then skips that character and the space after it.
                            mObj.face[i].ver_cnt = Convert.ToInt32(str.Substring(0, 1));
                            int pos = 2;
                            int cut;
                            while (pos < str.Length)
                            {
                                string tmp = str.Substring(pos);
                                if (tmp.StartsWith("V"))
                                {
                                    // ver is reallocated to ver_cnt entries. A face with no UV
                                    // entry keeps the eight zeros from the constructor, which is
                                    // enough for up to four corners.
                                    mObj.face[i].ver = new int[mObj.face[i].ver_cnt];
                                    cut = ToInt(tmp.Substring(1), ref mObj.face[i].ver);
                                    pos += 1 + cut + 1;
                                }
                                else if (tmp.StartsWith("M"))
                                {
                                    int[] pvalue = new int[1];
                                    cut = ToInt(tmp.Substring(1), ref pvalue);
                                    // The M value selects an entry of Mat; Draw treats -1 as no
                                    // material.
                                    mObj.face[i].material = pvalue[0];
                                    pos += 1 + cut + 1;
                                }
                                else if (tmp.StartsWith("UV"))
                                {
                                    mObj.face[i].uv = new float[mObj.face[i].ver_cnt * 2];
                                    // Two floats per corner, u then v, so a quad reads eight
                                    // values.
                                    cut = ToFloat(tmp.Substring(2), ref mObj.face[i].uv);
                                    pos += 2 + cut + 1;
                                }
                                else if (tmp.StartsWith("COL"))
                                {
                                    // 符号なし32ビット、下位からR,G,B,Aの順
                                    cut = tmp.IndexOf(')');
                                    // cut is the index of ')' in tmp, and the decimal number lies
                                    // between "COL(" and it.
                                    uint col = Convert.ToUInt32(tmp.Substring(4, cut - 4));
                                    // Example: 4278190335 (0xFF0000FF) gives alpha 255, red 255,
                                    // green 0 and blue 0.
                                    mObj.face[i].col = System.Drawing.Color.FromArgb((int)(col >> 24), (int)(col & 0xff), (int)((col >> 8) & 0xff), (int)((col >> 16) & 0xff));
                                    // cut + 2 steps over the ')' and the following space.
                                    pos += cut + 2;
                                }
                                else
                                {
                                    pos++;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                ret = false;
                System.Windows.Forms.MessageBox.Show(e.ToString());

            }
            return ret;
        }

        /// <summary>
        /// MqoObjectを描画する
        /// </summary>
        public void Draw(Microsoft.DirectX.Direct3D.Device dev)
        {
            // Renders every face of every object as a triangle fan from client memory on each
            // call, recomputing normals and setting the material and texture per face. A fan draws
            // ver_cnt - 2 triangles, so one for a triangle and two for a quad. Each face needs ver
            // and uv filled for all of its corners.
            dev.VertexFormat = Microsoft.DirectX.Direct3D.VertexFormats.Position | Microsoft.DirectX.Direct3D.VertexFormats.Normal | Microsoft.DirectX.Direct3D.VertexFormats.Texture1;

            for (int i = 0; i < Obj.Length; i++)
            {
                MqoObject tmpObj = Obj[i];                          //現在処理中の各オブジェクト
                for (int j = 0; j < tmpObj.face.Length; j++)
                {
                    //頂点データ作成
                    Microsoft.DirectX.Direct3D.CustomVertex.PositionNormalTextured[] v = new Microsoft.DirectX.Direct3D.CustomVertex.PositionNormalTextured[tmpObj.face[j].ver_cnt];
                    int k;
                    for (k = 0; k < tmpObj.face[j].ver_cnt; k++)
                    {
                        // Corner numbers in ver index the object's vertex array.
                        v[k].Position = tmpObj.vertex[tmpObj.face[j].ver[k]];
                        v[k].Tu = tmpObj.face[j].uv[k * 2];
                        v[k].Tv = tmpObj.face[j].uv[k * 2 + 1];
                    }
                    ComputeNormal(ref v);                   //法線計算
                    MqoMaterial sMat = null;                     //描画に使うマテリアル
                    Microsoft.DirectX.Direct3D.Material setMat = new Microsoft.DirectX.Direct3D.Material();
                    // Faces with material -1, or a file with no materials, get plain white
                    // diffuse; sMat stays null, so no texture is bound either.
                    if (tmpObj.face[j].material == -1 || Mat == null)      //個別マテリアルがなければ
                    {
                        setMat.Diffuse = System.Drawing.Color.White;       //自色
                    }
                    else                                    //個別マテリアルがあれば
                    {
                        sMat = Mat[tmpObj.face[j].material];
                        // Each lighting term is the base color scaled by its factor; col (1, 0.5,
                        // 0) with dif 0.8 gives diffuse (0.8, 0.4, 0).
                        setMat.AmbientColor = new Microsoft.DirectX.Direct3D.ColorValue(sMat.col.Red * sMat.amb, sMat.col.Green * sMat.amb, sMat.col.Blue * sMat.amb);
                        setMat.DiffuseColor = new Microsoft.DirectX.Direct3D.ColorValue(sMat.col.Red * sMat.dif, sMat.col.Green * sMat.dif, sMat.col.Blue * sMat.dif);
                        setMat.EmissiveColor = new Microsoft.DirectX.Direct3D.ColorValue(sMat.col.Red * sMat.emi, sMat.col.Green * sMat.emi, sMat.col.Blue * sMat.emi);
                        setMat.SpecularColor = new Microsoft.DirectX.Direct3D.ColorValue(sMat.col.Red * sMat.spc, sMat.col.Green * sMat.spc, sMat.col.Blue * sMat.spc);
                        setMat.SpecularSharpness = sMat.power;
                    }
                    dev.Material = setMat;

                    // Textures exist only when Load was given a device.
                    if (sMat == null)       //テクスチャ無し
                    {
                        dev.SetTexture(0, null);
                    }
                    else if (sMat.tex == null)      //テクスチャ無し
                    {
                        dev.SetTexture(0, null);
                    }
                    else                    //テクスチャ設定
                    {
                        dev.SetTexture(0, sMat.tex);
                    }
                    //描画
                    dev.DrawUserPrimitives(PrimitiveType.TriangleFan, tmpObj.face[j].ver_cnt - 2, v);
                }
            }
        }

        /// <summary>
        /// ポリゴンの法線計算関数
        /// </summary>
        public static void ComputeNormal(ref Microsoft.DirectX.Direct3D.CustomVertex.PositionNormalTextured[] v)
        {
            // At each corner, crosses the unit edge toward the next corner with the unit edge
            // toward the previous one, wrapping at both ends. In a flat convex polygon every
            // corner gets the same direction, whose sign follows the winding order. The length is
            // the sine of the corner angle, so it is 1 only at right angles. Example: with edges
            // (1, 0, 0) and (0, 1, 0) the normal is (0, 0, 1).
            for (int i = 0; i < v.Length; i++)
            {
                Microsoft.DirectX.Vector3 v1 = v[(i + 1) % v.Length].Position - v[i].Position;
                Microsoft.DirectX.Vector3 v2;
                if (i == 0)
                {
                    v2 = v[v.Length - 1].Position - v[i].Position;
                }
                else
                {
                    v2 = v[i - 1].Position - v[i].Position;
                }
                v1.Normalize();
                v2.Normalize();
                v[i].Normal = Microsoft.DirectX.Vector3.Cross(v1, v2);
            }
        }

        /// <summary>
        /// オブジェクトとマテリアルのテクスチャを解放する
        /// </summary>
        public void Dispose()
        {
            //頂点データ開放
            Obj = null;
            //マテリアル開放
            if (Mat != null)
            {
                // Textures hold Direct3D resources and are disposed explicitly; the parsed objects
                // only need their reference dropped.
                for (int i = 0; i < Mat.Length; i++)
                {
                    if (Mat[i].tex != null)
                    {
                        Mat[i].tex.Dispose();
                        Mat[i].tex = null;
                    }
                }
                Mat = null;
            }
            fdir = "";
        }
    }

    /// <summary>
    /// Holds one Mesh per part, with mat and tex as parallel arrays indexed by attribute id, so
    /// subset j of every mesh is drawn with mat[j] and tex[j]. In MqoMesh, Load fills all three
    /// arrays.
    /// </summary>
    public abstract class BaseObject
    {
        public Microsoft.DirectX.Direct3D.Mesh[] mesh = null;        //頂点など
        public Microsoft.DirectX.Direct3D.Material[] mat = null;     //マテリアル
        public Microsoft.DirectX.Direct3D.Texture[] tex = null;      //テクスチャ

        public abstract bool Load(Microsoft.DirectX.Direct3D.Device dev, string fname);

        /// <summary>
        /// 全体を描画する
        /// </summary>
        public virtual void Draw(Microsoft.DirectX.Direct3D.Device dev)
        {
            // Every subset of every mesh is drawn, including subsets with no triangles carrying
            // that attribute.
            for (int i = 0; i < mesh.Length; i++)
            {
                for (int j = 0; j < mat.Length; j++)
                {
                    dev.Material = mat[j];
                    dev.SetTexture(0, tex[j]);
                    mesh[i].DrawSubset(j);
                }
            }
        }

        /// <summary>
        /// 分割された各部分を描画する
        /// </summary>
        public virtual void Draw(Microsoft.DirectX.Direct3D.Device dev, int meshNum)
        {
            // meshNum selects one mesh; for MqoMesh this follows the order of the file's objects.
            for (int i = 0; i < mat.Length; i++)
            {
                dev.Material = mat[i];
                dev.SetTexture(0, tex[i]);
                mesh[meshNum].DrawSubset(i);
            }
        }

        public virtual void Dispose()
        {
            //メッシュ開放
            if (mesh != null)
            {
                for (int i = 0; i < mesh.Length; i++)
                {
                    if (mesh[i] != null)
                    {
                        mesh[i].Dispose();
                    }
                }
                mesh = null;
            }
            //テクスチャ開放
            if (tex != null)
            {
                // Several entries can refer to the same Texture when MqoMesh shares textures by
                // name. Later duplicates are cleared before the first is disposed, so each texture
                // is disposed once.
                for (int i = 0; i < tex.Length; i++)
                {
                    if (tex[i] != null)
                    {
                        for (int j = i + 1; j < tex.Length; j++)
                        {   //使用ポインタ解除
                            if (tex[i] == tex[j])
                            {
                                tex[j] = null;
                            }
                        }
                        //解放
                        tex[i].Dispose();
                    }
                }
                tex = null;
            }
        }
    }

    /// <summary>
    /// Builds indexed meshes from a parsed Mqo; texname keeps each material's texture name,
    /// parallel to tex.
    /// </summary>
    public class MqoMesh : BaseObject
    {
        public string[] texname;

        public override bool Load(Microsoft.DirectX.Direct3D.Device dev, string fname)
        {
            // For a file, texture names are resolved against the file's directory.
            string fdirStr = Path.GetDirectoryName(Path.GetFullPath(fname)) + "\\";
            Mqo MqoObj = new Mqo();
            // Parsing with a null device keeps Mqo from loading textures; LoadMain loads each
            // distinct name once.
            if (!MqoObj.Load(null, fname, null))
            {
                return false;
            }
            bool ret = this.LoadMain(dev, MqoObj, fdirStr);
            // The parsed data is not needed once the meshes exist, so it is released right away.
            MqoObj.Dispose();
            return ret;
        }

        public bool LoadStream(Microsoft.DirectX.Direct3D.Device dev, Stream strm)
        {
            Mqo MqoObj = new Mqo();
            if (!MqoObj.Load(null, null, strm))
            {
                return false;
            }
            // A stream has no directory, so texture names go to the loader as written.
            bool ret = this.LoadMain(dev, MqoObj, null);
            MqoObj.Dispose();
            return ret;
        }

        /// <summary>
        /// Returns false when any texture fails to load, but the meshes and remaining textures are
        /// still built.
        /// </summary>
        private bool LoadMain(Microsoft.DirectX.Direct3D.Device dev, Mqo mqo, string fdir)
        {
            bool ret = true;
            mesh = new Microsoft.DirectX.Direct3D.Mesh[mqo.Obj.Length];
            for (int i = 0; i < mqo.Obj.Length; i++)
            {
                // 三角形は1面、四角形は2面に分割して数える
                int faceCntMax = 0;
                int verCntMax = 0;
                // The first pass sizes the buffers: a triangle counts 1 face and 3 vertices, and
                // any larger face counts 2 faces and 4 vertices, since only its first four corners
                // are used. Faces with fewer than three corners count nothing. Example: two
                // triangles and a quad give 4 faces and 10 vertices.
                foreach (MqoFace f in mqo.Obj[i].face)
                {
                    if (f.ver_cnt == 3)
                    {
                        faceCntMax++;
                        verCntMax += 3;
                    }
                    else if (f.ver_cnt > 3)
                    {
                        faceCntMax += 2;
                        verCntMax += 4;
                    }
                }
                // 一時保存用
                Microsoft.DirectX.Direct3D.CustomVertex.PositionNormalTextured[] mqoVer = new Microsoft.DirectX.Direct3D.CustomVertex.PositionNormalTextured[verCntMax];
                ushort[] tmpIndex = new ushort[faceCntMax * 3];
                int[] matIndex = new int[faceCntMax];
                // shareCnt[k] counts the corners merged into vertex k and weights the running
                // average of its normal.
                int[] shareCnt = new int[verCntMax];    // 頂点を共有している面の数
                int verCnt = 0;
                int indexCnt = 0;
                int matIndexCnt = 0;
                foreach (MqoFace f in mqo.Obj[i].face)
                {
                    if (f.ver_cnt < 3)  // 線（2頂点）などは面にしない
                    {
                        continue;
                    }
                    ushort[] faceIndex = new ushort[f.ver_cnt];
                    Microsoft.DirectX.Direct3D.CustomVertex.PositionNormalTextured[] faceVer = new Microsoft.DirectX.Direct3D.CustomVertex.PositionNormalTextured[f.ver_cnt];
                    for (int j = 0; j < f.ver_cnt; j++)
                    {
                        faceVer[j].Position = mqo.Obj[i].vertex[f.ver[j]];
                        faceVer[j].Tu = f.uv[j * 2];
                        faceVer[j].Tv = f.uv[j * 2 + 1];
                    }
                    Mqo.ComputeNormal(ref faceVer);     //法線計算
                    for (int j = 0; j < f.ver_cnt; j++)
                    {
                        // 同じ頂点があり、面の角度がスムージング角度未満なら共有する
                        int k;
                        // Each corner is compared with every vertex kept so far; a match needs an
                        // equal position and equal texture coordinates.
                        for (k = 0; k < verCnt; k++)
                        {
                            if (faceVer[j].X == mqoVer[k].X && faceVer[j].Position == mqoVer[k].Position && faceVer[j].Tu == mqoVer[k].Tu && faceVer[j].Tv == mqoVer[k].Tv)
                            {
                                float angle = Microsoft.DirectX.Vector3.Dot(mqoVer[k].Normal, faceVer[j].Normal);
                                // Rounding can push the dot product of unit normals slightly
                                // outside -1 to 1, where Math.Acos returns NaN, so the value is
                                // clamped.
                                if (angle > 1f)
                                {
                                    angle = 1f;
                                }
                                if (angle < -1f)
                                {
                                    angle = -1f;
                                }
                                angle = Microsoft.DirectX.Direct3D.Geometry.RadianToDegree((float)Math.Acos(angle));
                                // facet is the object's smoothing angle in degrees. With 59.5,
                                // corners whose normals differ by 30 degrees merge, while a
                                // 90-degree edge keeps separate vertices and stays sharp.
                                if (angle < mqo.Obj[i].facet)
                                {
                                    faceIndex[j] = (ushort)k;
                                    shareCnt[k]++;
                                    // Keeps a running mean: at the second merge shareCnt is 2 and
                                    // rate is 0.5, so the stored normal becomes the mean of both;
                                    // at the third merge the new normal weighs one third.
                                    float rate = 1f / shareCnt[k];
                                    mqoVer[k].Normal = mqoVer[k].Normal * (1f - rate) + faceVer[j].Normal * rate;
                                    mqoVer[k].Normal = Microsoft.DirectX.Vector3.Normalize(mqoVer[k].Normal);
                                    break;
                                }
                            }
                        }
                        // k reaching verCnt means no merge happened, so the corner is appended as
                        // a new vertex.
                        if (k >= verCnt)    // 共有できる頂点が無かった
                        {
                            mqoVer[verCnt] = faceVer[j];
                            faceIndex[j] = (ushort)verCnt;
                            shareCnt[verCnt]++;
                            verCnt++;
                        }
                    }
                    // One material id per triangle, in the same order as the index triples, forms
                    // the mesh attribute buffer.
                    matIndex[matIndexCnt] = f.material;
                    matIndexCnt++;
                    if (f.ver_cnt == 3)
                    {
                        tmpIndex[indexCnt] = faceIndex[0];
                        tmpIndex[indexCnt + 1] = faceIndex[1];
                        tmpIndex[indexCnt + 2] = faceIndex[2];
                        indexCnt += 3;
                    }
                    else    // 四角形は2つの三角形に分割
                    {
                        matIndex[matIndexCnt] = f.material;
                        matIndexCnt++;
                        // The quad 0-1-2-3 is split along the diagonal from corner 1 to corner 3
                        // into triangles 0-1-3 and 1-2-3, keeping the face's corner order.
                        tmpIndex[indexCnt] = faceIndex[0];
                        tmpIndex[indexCnt + 1] = faceIndex[1];
                        tmpIndex[indexCnt + 2] = faceIndex[3];
                        tmpIndex[indexCnt + 3] = faceIndex[1];
                        tmpIndex[indexCnt + 4] = faceIndex[2];
                        tmpIndex[indexCnt + 5] = faceIndex[3];
                        indexCnt += 6;
                    }
                }
                // Only the welded vertices are uploaded. faceCntMax stays exact, because both
                // passes count faces the same way.
                Array.Resize(ref mqoVer, verCnt);
                verCntMax = verCnt;
                // モデルの初期化
                mesh[i] = new Microsoft.DirectX.Direct3D.Mesh(faceCntMax,
                        verCntMax,
                        Microsoft.DirectX.Direct3D.MeshFlags.SystemMemory,
                        Microsoft.DirectX.Direct3D.VertexFormats.Position | Microsoft.DirectX.Direct3D.VertexFormats.Normal | Microsoft.DirectX.Direct3D.VertexFormats.Texture1,
                        dev);
                // The index buffer holds 16-bit values, so one object can address at most 65536
                // distinct vertices.
                mesh[i].SetVertexBufferData(mqoVer, Microsoft.DirectX.Direct3D.LockFlags.None);
                mesh[i].SetIndexBufferData(tmpIndex, Microsoft.DirectX.Direct3D.LockFlags.None);
                // Locking and then unlocking with matIndex writes one attribute per triangle,
                // which DrawSubset uses to pick the material.
                mesh[i].LockAttributeBufferArray(Microsoft.DirectX.Direct3D.LockFlags.None);
                mesh[i].UnlockAttributeBuffer(matIndex);
            }
            // データが無い時はデフォルトのマテリアルを設定する
            if (mqo.Mat == null)
            {
                // The default white color with dif 0.8, amb 0.6 and power 5 gives gray diffuse 0.8
                // and ambient 0.6.
                mqo.Mat = new MqoMaterial[1];
                mqo.Mat[0] = new MqoMaterial();
                mqo.Mat[0].col = new Microsoft.DirectX.Direct3D.ColorValue(1, 1, 1, 1);
                mqo.Mat[0].dif = 0.8f;
                mqo.Mat[0].amb = 0.6f;
                mqo.Mat[0].power = 5;
            }
            mat = new Microsoft.DirectX.Direct3D.Material[mqo.Mat.Length];
            tex = new Microsoft.DirectX.Direct3D.Texture[mqo.Mat.Length];
            texname = new string[mqo.Mat.Length];
            for (int i = 0; i < mqo.Mat.Length; i++)
            {
                // Alpha is taken unchanged from the material color while RGB is scaled; col (1,
                // 0.5, 0, 1) with amb 0.6 gives ambient (0.6, 0.3, 0, 1).
                mat[i].AmbientColor = new Microsoft.DirectX.Direct3D.ColorValue(mqo.Mat[i].col.Red * mqo.Mat[i].amb, mqo.Mat[i].col.Green * mqo.Mat[i].amb, mqo.Mat[i].col.Blue * mqo.Mat[i].amb, mqo.Mat[i].col.Alpha);
                mat[i].DiffuseColor = new Microsoft.DirectX.Direct3D.ColorValue(mqo.Mat[i].col.Red * mqo.Mat[i].dif, mqo.Mat[i].col.Green * mqo.Mat[i].dif, mqo.Mat[i].col.Blue * mqo.Mat[i].dif, mqo.Mat[i].col.Alpha);
                mat[i].EmissiveColor = new Microsoft.DirectX.Direct3D.ColorValue(mqo.Mat[i].col.Red * mqo.Mat[i].emi, mqo.Mat[i].col.Green * mqo.Mat[i].emi, mqo.Mat[i].col.Blue * mqo.Mat[i].emi, mqo.Mat[i].col.Alpha);
                mat[i].SpecularColor = new Microsoft.DirectX.Direct3D.ColorValue(mqo.Mat[i].col.Red * mqo.Mat[i].spc, mqo.Mat[i].col.Green * mqo.Mat[i].spc, mqo.Mat[i].col.Blue * mqo.Mat[i].spc, mqo.Mat[i].col.Alpha);
                mat[i].SpecularSharpness = mqo.Mat[i].power;
                texname[i] = mqo.Mat[i].tex_name;
                // テクスチャ設定
                int j;
                // 今より前に同名のテクスチャが無いか検索する
                for (j = 0; j < i; j++)
                {
                    // 存在したらそれを同じテクスチャにする
                    if (texname[i] == texname[j])
                    {
                        // Materials with the same texture name share one Texture object, which
                        // BaseObject.Dispose accounts for; two empty names also match and both end
                        // up null.
                        tex[i] = tex[j];
                        break;
                    }
                }
                // j reaching i means no earlier material used this name.
                if (j >= i) // 同名のテクスチャが無かった
                {
                    if (!string.IsNullOrEmpty(texname[i]))
                    {
                        string FName = fdir;
                        if (string.IsNullOrEmpty(FName))
                        {
                            FName = texname[i];
                        }
                        else
                        {
                            FName += texname[i];
                        }
                        try
                        {
                            tex[i] = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(dev, FName);
                        }
                        catch (System.Exception)
                        {
                            // A texture that fails to load leaves its material untextured and
                            // makes the result false, but the remaining materials are still
                            // processed.
                            tex[i] = null;
                            ret = false;
                        }
                    }
                    else
                    {
                        tex[i] = null;
                    }
                }
            }
            return ret;
        }

        public override void Dispose()
        {
            base.Dispose();
            texname = null;
        }
    }

    /// <summary>
    /// Format word and version number parsed from the second line of the file.
    /// </summary>
    public class MqoHeader
    {
        public string format;
        public float version;
    }

    /// <summary>
    /// Values from one material line. col defaults to opaque white and the strings to empty, so a
    /// missing key leaves those values. tex is set only when Mqo.Load receives a device.
    /// </summary>
    public class MqoMaterial
    {
        public string name;
        public int shader;
        public int vcol;
        public Microsoft.DirectX.Direct3D.ColorValue col;
        public float dif;
        public float amb;
        public float emi;
        public float spc;
        public float power;
        public Microsoft.DirectX.Direct3D.Texture tex;
        public string tex_name;
        public string aplane;
        public string bump;
        public int proj_type;
        public Microsoft.DirectX.Vector3 proj_pos;
        public Microsoft.DirectX.Vector3 proj_scale;
        public Microsoft.DirectX.Vector3 proj_angle;

        public MqoMaterial()
        {
            col = new Microsoft.DirectX.Direct3D.ColorValue(1, 1, 1, 1);
            tex_name = "";
            aplane = "";
            bump = "";
        }
    }

    /// <summary>
    /// One face line. The constructor's four corner slots and eight UV values cover faces up to
    /// quads; the V and UV entries replace those arrays with ones sized to ver_cnt.
    /// </summary>
    public class MqoFace
    {
        public int ver_cnt;     //頂点の数
        public int[] ver;       //頂点番号
        public int material;    //マテリアルID
        public float[] uv;      //uv座標
        public System.Drawing.Color col;

        public MqoFace()
        {
            ver = new int[4];
            material = 0;
            uv = new float[8];
            col = System.Drawing.Color.White;
        }
    }

    /// <summary>
    /// One object block: transform and display settings followed by vertices and faces. facet is
    /// read as an angle in degrees by MqoMesh.LoadMain.
    /// </summary>
    public class MqoObject
    {
        public string name;
        public int depth;
        public float folding;
        public Microsoft.DirectX.Vector3 scale;
        public Microsoft.DirectX.Vector3 rot;
        public Microsoft.DirectX.Vector3 trans;
        public int patch;
        public int segment;
        public int visible;
        public int locking;
        public int shading;
        public float facet;
        public System.Drawing.Color color;
        public int color_type;
        public int mirror;
        public int mirror_axis;
        public float mirror_dis;
        public int lathe;
        public int lathe_axis;
        public int lathe_seg;
        public Microsoft.DirectX.Vector3[] vertex;
        public int BVertex;
        public MqoFace[] face;

        public MqoObject()
        {
            color = System.Drawing.Color.White;
        }
    }
}
