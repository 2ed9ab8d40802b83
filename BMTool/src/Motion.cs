/*
 * Holds keyframe poses for a bone tree as parallel lists, and reads or writes them, together with
 * named motion sequences, in a text or a binary file. BaseMotion keeps keyData and mObj
 * index-aligned so each pose has one companion object. Motion adds mList, whose MotionData entries
 * point at those companion objects, and Motion2 adds a third aligned list. Loaders first build a
 * reference pose from the current bones (identity rotation, SavLen length), then fill each
 * keyframe from sparse Rot/Len records through ListToData. Savers write only values that differ
 * from that reference and store motion references as positions found by Search, so both sides must
 * agree on bone numbering and record order.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;

namespace BMTool
{
    // モーションクラスの抽象クラス
    public class BaseMotion
    {
        // キーフレームリスト
        public List<KeyframeData> keyData;

        // キーフレームに対応したオブジェクトリスト
        public List<object> mObj;

        // モーションファイルを作成したときのボーン数
        public int BoneCnt;

        // キーフレーム追加時に自動で付ける番号(0～)
        public int Num;

        // コンストラクタ
        public BaseMotion()
        {
            // keyData and mObj must stay the same length with matching indices; every mutator
            // below changes both together.
            keyData = new List<KeyframeData>();
            mObj = new List<object>();
            BoneCnt = 0;
            // Num grows with each keyframe read from a file and is reset only here and in
            // DeleteAll, so generated names such as cap0, cap1 stay distinct across appended
            // loads.
            Num = 0;
        }

        // リストに追加
        public void Add(KeyframeData kd, object obj)
        {
            // Stores a fresh KeyframeData with copied Rot and Len values, so later edits to the
            // caller's kd do not change the stored pose; Quaternion and float are value types, so
            // Array.Copy duplicates the data itself. With a kd.Count of 0 the arrays are null and
            // nothing is copied.
            KeyframeData nKd = new KeyframeData(kd.Count);
            for (int i = 0; i < nKd.Count; i++)
            {
                Array.Copy(kd.Len, nKd.Len, nKd.Count);
                Array.Copy(kd.Rot, nKd.Rot, nKd.Count);
            }
            // Time is copied separately because the KeyframeData constructor sets it to 100.
            nKd.Time = kd.Time;
            keyData.Add(nKd);
            mObj.Add(obj);
        }

        // リストに挿入
        // [kd]KeyframeData挿入位置
        // [obj]Object挿入位置
        public void Insert(int idx, KeyframeData kd, object obj)
        {
            // Same copy as Add, placed at idx in both lists; idx may equal Count to append, as
            // List.Insert allows.
            KeyframeData nKd = new KeyframeData(kd.Count);
            for (int i = 0; i < nKd.Count; i++)
            {
                Array.Copy(kd.Len, nKd.Len, nKd.Count);
                Array.Copy(kd.Rot, nKd.Rot, nKd.Count);
            }
            nKd.Time = kd.Time;
            keyData.Insert(idx, nKd);
            mObj.Insert(idx, obj);
        }

        // リストから削除
        // [idx]削除位置
        public virtual void  Delete(int idx)
        {
            // Removing from both lists at the same index keeps them aligned; Motion2 overrides
            // this to trim its extra list too.
            keyData.RemoveAt(idx);
            mObj.RemoveAt(idx);
        }

        // すべて削除
        public virtual void DeleteAll()
        {
            keyData.Clear();
            mObj.Clear();
            Num = 0;
        }

        // 要素を入れ替え
        // [idx1]入れ替え位置1
        // [idx2]入れ替え位置2
        public virtual void Exchange(int idx1, int idx2)
        {
            // Swaps the pose and its companion object together, so a MotionData holding that
            // object in cObj still refers to the same pose after the move.
            KeyframeData data = keyData[idx1];
            keyData[idx1] = keyData[idx2];
            keyData[idx2] = data;

            object obj = mObj[idx1];
            mObj[idx1] = mObj[idx2];
            mObj[idx2] = obj;
        }

        // 項目を検索
        // [obj]検索するオブジェクト
        public int Search(object obj)
        {
            // Linear scan using the stored object's Equals that returns the first match, or -1
            // when there is none; SaveText and SaveBin use it to turn cObj references back into
            // positions.
            for (int i = 0; i < mObj.Count; i++)
            {
                if (mObj[i].Equals(obj))
                    return i;
            }
            return -1;
        }

        // キーフレームの個数
        public int Count
        {
            get { return keyData.Count; }
        }
    }

    // モーションクラス
    public class Motion : BaseMotion
    {
        //リストの種類
        public List<MotionData> mList;
        
        public Motion()
        {
            // mList holds motion sequences whose cObj entries are objects taken from mObj.
            mList = new List<MotionData>();
        }

        // すべて削除（モーションリストも）
        public override void DeleteAll()
        {
            // Clears the keyframes first, then the motions that point into them, so no motion is
            // left referring to removed keyframes.
            base.DeleteAll();
            mList.Clear();
        }

        // Bonetmファイル読み込み
        // [fname]読み込むBMOTTXTファイル
        // [bone]読み込むボーン
        // [isAdd]リストに追加して読み込む場合はtrue
        public bool LoadText(string fname, Bone bone,bool isAdd)
        {
            System.IO.StreamReader sr =null;  // ストリーム
            bool flg=true;
            // ファイルオープン
            try
            {
                // Expected layout, matching what SaveText writes: a header line, BoneCnt:n,
                // DataCnt:n, then for each keyframe a caption line followed by Rot/Len lines and
                // an End line, then ListCnt:n, and for each motion Name:, Count: and pairs of
                // Time: and index lines.
                sr = new System.IO.StreamReader(fname);

                // 1行読み捨てる
                sr.ReadLine();
                string str;
                // ボーン数取得
                {
                    str = sr.ReadLine();
                    // Substring(8) skips the 8-character label, so "BoneCnt:24" gives 24; a
                    // mismatch with the loaded bone tree aborts before any list is cleared.
                    BoneCnt = Convert.ToInt32(str.Substring(8));
                    if (bone.boneCnt != BoneCnt)
                        throw new Exception("現在のボーンに対するモーションファイルではありません");
                }
                int capCnt;
                {
                    // キーフレーム数取得
                    str = sr.ReadLine();
                    // "DataCnt:" is also 8 characters long, so the same offset gives the keyframe
                    // count.
                    capCnt = Convert.ToInt32(str.Substring(8));
                }
                // Reference pose: identity rotation and each bone's SavLen. ListToData takes every
                // value the file leaves out from here, which mirrors the savers writing only
                // values that differ from it.
                KeyframeData ref_data = new KeyframeData(BoneCnt);
                // ボーンの長さを現在のボーンから読み込む
                // キーフレーム0を初期化
                for (int i = 0; i < BoneCnt; i++)
                {
                    // Bones are looked up by number 0..BoneCnt-1; a missing number aborts the load
                    // before DeleteAll runs.
                    BoneData bd = Bone.Search(bone.root, i);
                    if (bd == null)
                        throw new Exception("ボーンが読み込まれていません");
                    ref_data.Rot[i] = Microsoft.DirectX.Quaternion.Identity;
                    ref_data.Len[i] = bd.SavLen;
                }

                // 追加モードではない場合、キーフレームリストを初期化
                if (!isAdd)
                    DeleteAll();

                // addNum is the keyframe count before this file's keyframes are appended (0 after
                // DeleteAll); motion indices in the file count from the file's first keyframe, so
                // they are shifted by it below.
                int addNum=keyData.Count;
                // キーフレームデータを読み込む
                for (int i = 0; i < capCnt; i++)
                {
                    KeyframeData kd = new KeyframeData(BoneCnt);   // このキーフレームで使うKeyframeData
                    List<LoadBuf> list = new List<LoadBuf>();//バッファリスト
                    int loadCnt = 0;                       // 読み込んだバッファの数

                    // " Cap{番号}"を読み込み
                    str = sr.ReadLine();
                    // A caption line starting with Eof ends keyframe reading early, even if
                    // DataCnt promised more.
                    if (str.StartsWith("Eof"))   // ファイルが終わった場合、Capが見つからずに読み込み終わる場合がある。
                        break;
                    // " End"が出てくるまでループ
                    do
                    {
                        // Each line becomes one LoadBuf; the loop stops after adding the End
                        // record, so every list ends with an End entry that ListToData relies on
                        // as a stop marker.
                        LoadBuf buf = new LoadBuf();//バッファ
                        // 次の行を読み込み
                        str = sr.ReadLine();
                        // タイプの判定
                        if (str.StartsWith(" Rot"))
                            buf.type = (int)Loadtype.Rot;
                        else if (str.StartsWith(" Len"))
                            buf.type = (int)Loadtype.Len;
                        else if (str.StartsWith(" End"))
                            buf.type = (int)Loadtype.End;

                        if (buf.type != (int)Loadtype.End)
                        {
                            // The bone number sits between the 4-character prefix and the colon:
                            // for " Rot12:..." the scan stops at pos 6 and Substring(4, 2) gives
                            // 12; the text after the colon is the value.
                            int pos = 4;
                            for (; str.Substring(pos, 1) != ":"; pos++) { }
                            buf.num = Convert.ToInt16(str.Substring(4, pos - 4));
                            if (buf.type == (int)Loadtype.Rot)
                            {
                                // A Rot line fills the whole buf.val through Func.StrToQuat, while
                                // a Len line stores its single number in buf.val.X, which is where
                                // ListToData reads it.
                                Func.StrToQuat(str.Substring(pos + 1), out buf.val);
                            }
                            else if (buf.type == (int)Loadtype.Len)
                            {
                                Func.ToFloat(str.Substring(pos + 1), out buf.val.X);
                            }
                        }
                        list.Add(buf);
                        loadCnt++;
                    }
                    while (list[loadCnt - 1].type != (int)Loadtype.End);

                    // Merges the sparse records with the reference pose into kd, giving one
                    // rotation and one length per bone.
                    ListToData(list, ref kd, ref_data);

                    // 名前はとりあえず"cap{番号}"とする
                    string mName = "cap" + Num;
                    // The generated name string becomes the keyframe's companion object in mObj,
                    // and the motions read below refer to keyframes through these objects.
                    Num++;       // キーポーズ番号のカウントアップ

                    // リストに追加
                    keyData.Add(kd);
                    mObj.Add(mName);
                }

                // モーションリスト数読み込み
                str = sr.ReadLine();
                // "ListCnt:" is again 8 characters; the motion section follows directly after the
                // last keyframe's End line.
                int mCnt = Convert.ToInt32(str.Substring(8));

                // モーションデータを読み込む
                for (int i = 0; i < mCnt; i++)
                {
                    // モーションデータインスタンス生成
                    MotionData md = new MotionData();

                    // モーション名読み込み
                    str = sr.ReadLine();
                    // Substring(5) strips "Name:", Substring(6) below strips "Count:" and "
                    // Time:", and Substring(1) strips the leading space of the index line,
                    // matching what SaveText writes.
                    md.mName = str.Substring(5);

                    // キーポーズ数読み込み
                    str = sr.ReadLine();
                    int pCnt = Convert.ToInt32(str.Substring(6));

                    // キーポーズリストを作成
                    md.CreateNew(pCnt);

                    // キーポーズ数分読み込み
                    for (int j = 0; j < pCnt; j++)
                    {
                        // フレーム数読み込み
                        str = sr.ReadLine();
                        md.Time[j] = Convert.ToInt32(str.Substring(6));
                        // 番号読み込み
                        str = sr.ReadLine();
                        md.Num[j] = Convert.ToUInt16(str.Substring(1));
                        // Example: appending a file to a motion that already has 5 keyframes, a
                        // stored index 2 becomes 7, the position that file keyframe 2 was appended
                        // at; cObj then holds that keyframe's name object.
                        md.Num[j] += (ushort)addNum;
                        md.cObj[j] = mObj[md.Num[j]];
                    }

                    // リストに追加
                    mList.Add(md);
                }

            }
            catch (Exception e)
            {
                // Any failure, including a parse error or a file that ends too soon, is shown to
                // the user and reported as false; keyframes and motions appended before the
                // failure stay in the lists.
                System.Windows.Forms.MessageBox.Show(e.Message);
                flg = false;
            }
            finally
            {
                //ファイルクローズ
                if (sr != null)
                    sr.Close();
            }
            return flg;
        }

        // Boneファイル読み込み
        // [fname]読み込むBMOTBINファイル
        // [bone]読み込むボーン
        // [isAdd]リストに追加して読み込む場合はtrue
        public bool LoadBin(string fname, Bone bone, bool isAdd)
        {
            System.IO.BinaryReader br = null;  // ストリーム
            bool flg = true;
            // ファイルオープン
            try
            {
                // Binary layout written by SaveBin: 7 identifier characters, an Int32 bone count
                // and an Int32 keyframe count; for each keyframe a type byte, an Int32 index and
                // then records; then an Int32 motion count and, for each motion, a length-prefixed
                // name, an Int32 key count and pairs of Int32 time and UInt16 index.
                br = new System.IO.BinaryReader(System.IO.File.OpenRead(fname));

                // 7文字読み捨てる
                br.ReadChars(7);

                // ボーン数取得
                BoneCnt = br.ReadInt32();
                // As in LoadText, a bone count mismatch or a missing bone aborts before existing
                // keyframes are cleared.
                if (bone.boneCnt != BoneCnt)
                    throw new Exception("現在のボーンに対するモーションファイルではありません");

                int kfCnt = br.ReadInt32();

                KeyframeData ref_data = new KeyframeData(BoneCnt);
                // ボーンの長さを現在のボーンから読み込む
                // キーフレーム0を初期化
                for (int i = 0; i < BoneCnt; i++)
                {
                    BoneData bd = Bone.Search(bone.root, i);
                    if (bd == null)
                        throw new Exception("ボーンが読み込まれていません");
                    ref_data.Rot[i] = Microsoft.DirectX.Quaternion.Identity;
                    ref_data.Len[i] = bd.SavLen;
                }

                // 追加モードではない場合、キーフレームリストを初期化
                if (!isAdd)
                    DeleteAll();

                // Offset added to motion indices, as in LoadText.
                int addNum = keyData.Count;
                // キーフレームデータを読み込む
                for (int i = 0; i < kfCnt; i++)
                {
                    KeyframeData kd = new KeyframeData(BoneCnt);   // このキーフレームで使うKeyframeData
                    List<LoadBuf> list = new List<LoadBuf>();//バッファリスト
                    int loadCnt = 0;                       // 読み込んだバッファの数

                    // " Cap{}を読み込み
                    br.ReadByte();
                    // The caption type byte and Int32 keyframe number are skipped; keyframes are
                    // taken in file order.
                    br.ReadInt32();

                    // " End"が出てくるまでループ
                    do
                    {
                        LoadBuf buf = new LoadBuf();//バッファ
                        // 次のデータを読み込み
                        buf.type = br.ReadByte();
                        if (buf.type != (int)Loadtype.End)
                        {
                            buf.num = br.ReadInt32();
                            if (buf.type == (int)Loadtype.Rot)
                            {
                                buf.val.X = br.ReadSingle();
                                buf.val.Y = br.ReadSingle();
                                buf.val.Z = br.ReadSingle();
                                buf.val.W = br.ReadSingle();
                            }
                            else if (buf.type == (int)Loadtype.Len)
                            {
                                buf.val.X = br.ReadSingle();
                            }
                        }
                        list.Add(buf);
                        loadCnt++;
                    }
                    while (list[loadCnt - 1].type != (int)Loadtype.End);

                    ListToData(list, ref kd, ref_data);
                    // 名前はとりあえず"cap{番号}"とする
                    string mName = "cap" + Num;
                    Num++;       // キーポーズ番号のカウントアップ

                    // リストに追加
                    keyData.Add(kd);
                    mObj.Add(mName);
                }

                // モーションリスト数読み込み
                int mCnt = br.ReadInt32();

                // モーションデータを読み込む
                for (int i = 0; i < mCnt; i++)
                {
                    // モーションデータインスタンス生成
                    MotionData md = new MotionData();

                    // モーション名読み込み
                     md.mName=br.ReadString();

                    int pCnt = br.ReadInt32();

                    // キーポーズリストを作成
                    md.CreateNew(pCnt);

                    // キーポーズ数分読み込み
                    for (int j = 0; j < pCnt; j++)
                    {
                        // フレーム数読み込み
                        md.Time[j] = br.ReadInt32();
                        
                        // 番号読み込み
                        md.Num[j] = br.ReadUInt16();
                        // Same shift by addNum as in LoadText; an index outside mObj makes the
                        // indexer throw, and the load then reports false.
                        md.Num[j] += (ushort)addNum;
                        md.cObj[j] = mObj[md.Num[j]];
                    }

                    // リストに追加
                    mList.Add(md);
                }

            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                flg = false;
            }
            finally
            {
                //ファイルクローズ
                if (br != null)
                    br.Close();
            }
            return flg;
        }

        /// <summary>
        /// Walks bones 0..Count-1 with a single pointer, lPoint, into the record list. The list
        /// must be in ascending bone order with a bone's Rot before its Len, as the savers write
        /// it; prev is the reference pose, not an earlier keyframe. Example with 3 bones and
        /// records Rot0, Len2, End: bone 0 takes the file rotation and, since the next record is
        /// for bone 2, the reference length; bone 1 takes both reference values; bone 2 takes the
        /// reference rotation and the file length, which leaves lPoint on End.
        /// </summary>
        private void ListToData(List<LoadBuf> list, ref KeyframeData kd, KeyframeData prev)
        {
            int lPoint=0;
            for (int i = 0; i < kd.Count; i++)
            {
                // ボーン番号がリストにある番号と一致した場合
                if (list[lPoint].type != (int)Loadtype.End && list[lPoint].num == i)
                {
                    if (list[lPoint].type == (int)Loadtype.Rot)
                    {
                        kd.Rot[i] = list[lPoint].val;
                        lPoint++;
                        // After a Rot, a Len record counts only if it names the same bone; the End
                        // sentinel keeps this lookahead inside the list.
                        if (list[lPoint].type != (int)Loadtype.Len || list[lPoint].num != i)
                            kd.Len[i] = prev.Len[i];
                        else
                        {
                            kd.Len[i] = list[lPoint].val.X;
                            lPoint++;
                        }
                    }
                    else if (list[lPoint].type == (int)Loadtype.Len)
                    {
                        kd.Rot[i] = prev.Rot[i];
                        kd.Len[i] = list[lPoint].val.X;
                        lPoint++;
                    }
                }
                // 前のデータをとる
                else
                {
                    kd.Rot[i] = prev.Rot[i];
                    kd.Len[i] = prev.Len[i];
                }
            }
        }

        // Boneファイル書き込み
        // [fname]書き込みファイル
        // [root]保存するボーンのルート
        public bool SaveText(string fname, BoneData root)
        {
            System.IO.StreamWriter sw = null;
            bool flg = true;

            try
            {
                sw = new System.IO.StreamWriter(fname);
                // "BMOTTXT" is the header line LoadText discards; the two counts use the
                // 8-character labels LoadText strips.
                sw.WriteLine("BMOTTXT");
                sw.WriteLine("BoneCnt:{0}", BoneCnt);
                sw.WriteLine("DataCnt:{0}", Count);

                // キーフレームを書き込む
                for (int i = 0; i < Count; i++)
                {
                    // Caption line; LoadText reads it and ignores it apart from the Eof check.
                    sw.WriteLine("#{0}", i);

                    for (int j = 0; j < keyData[i].Count; j++)
                    {
                        // キーフレームの値がボーンの初期値と異なっている場合だけ保存
                        Microsoft.DirectX.Quaternion kdRot = keyData[i].Rot[j];
                        bool isOkR = false;
                        float kdLen = keyData[i].Len[j];
                        bool isOkL = false;
                        BoneData bd = Bone.Search(root, j);
                        // Exact comparisons: a rotation is written unless it equals Identity, and
                        // a length unless it equals the bone's SavLen. A bone with neither written
                        // is rebuilt on load from identity and the loading bone tree's SavLen.
                        if (kdRot != Microsoft.DirectX.Quaternion.Identity)
                            isOkR = true;
                        if (kdLen != bd.SavLen)
                            isOkL = true;
                        // どちらかが基本値と異なる場合だけ書き込み
                        if (isOkR)
                            sw.WriteLine(" Rot{0}:{1:0.00000};{2:0.00000};{3:0.00000};{4:0.00000};",
                                                                        j,
                                                                        kdRot.X, kdRot.Y, kdRot.Z, kdRot.W);
                        // Values are written with five decimals, so 0.1234567 is saved as 0.12346
                        // and reloads rounded; the binary format keeps full floats.
                        if (isOkL)
                            sw.WriteLine(" Len{0}:{1:0.00000};", j, kdLen);
                    }
                    // End closes the keyframe; the loader's record loop stops on it.
                    sw.WriteLine(" End");
                    sw.Flush();
                }

                // モーションリストの数を書き込む
                sw.WriteLine("ListCnt:{0}", mList.Count);

                // モーションデータを書き込む
                for (int i = 0; i < mList.Count; i++)
                {
                    //名前を書き込む
                    sw.WriteLine("Name:{0}", mList[i].mName);
                    //モーションリストの数を書き込む
                    sw.WriteLine("Count:{0}", mList[i].Count);
                    //時間と番号を書き込む
                    for (int j = 0; j < mList[i].Count; j++)
                    {
                        sw.WriteLine(" Time:{0}", mList[i].Time[j]);
                        // Motion references are saved as the current position of the cObj object
                        // in mObj, so reordering keyframes with Exchange or Insert is reflected
                        // automatically; an object that is not found gives -1.
                        int n = Search(mList[i].cObj[j]);
                        sw.WriteLine(" {0}", n);
                    }
                    sw.Flush();
                }

            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                flg = false;
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }

            return flg;
        }

        // Boneファイル書き込み
        // [fname]書き込みファイル
        // [root]保存するボーンのルート
        public bool SaveBin(string fname, BoneData root)
        {
            System.IO.BinaryWriter bw = null;
            bool flg = true;

            try
            {
                // FileMode.Create replaces any existing file. The identifier written next is 7
                // single-byte characters under the writer's default UTF-8 encoding, which LoadBin
                // skips with ReadChars(7).
                bw = new System.IO.BinaryWriter(System.IO.File.Open(fname, System.IO.FileMode.Create));

                //識別文字列
                bw.Write("BMOTBIN".ToCharArray());
                bw.Write(BoneCnt);
                bw.Write(Count);

                // キーフレームを書き込む
                for (int i = 0; i < Count; i++)
                {
                    // Caption marker and keyframe number, both skipped by LoadBin.
                    bw.Write((byte)(Loadtype.Cap));//キャプション部分
                    bw.Write(i);

                    for (int j = 0; j < keyData[i].Count; j++)
                    {
                        // キーフレームの値がボーンの初期値と異なっている場合だけ保存
                        Quaternion kdRot = keyData[i].Rot[j];
                        bool isOkR = false;
                        float kdLen = keyData[i].Len[j];
                        bool isOkL = false;
                        BoneData bd = Bone.Search(root, j);
                        // Same sparse rule as SaveText, but the floats are written at full
                        // precision.
                        if (kdRot != Microsoft.DirectX.Quaternion.Identity)
                            isOkR = true;
                        if (kdLen != bd.SavLen)
                            isOkL = true;
                        // どちらかが基本値と異なる場合だけ書き込み
                        if (isOkR)
                        {
                            bw.Write((byte)(Loadtype.Rot));
                            bw.Write(j);
                            bw.Write(kdRot.X);
                            bw.Write(kdRot.Y);
                            bw.Write(kdRot.Z);
                            bw.Write(kdRot.W);
                        }
                        if (isOkL)
                        {
                            bw.Write((byte)(Loadtype.Len));
                            bw.Write(j);
                            bw.Write(kdLen);
                        }
                    }
                    // The End marker byte terminates this keyframe's records.
                    bw.Write((byte)(Loadtype.End));
                    bw.Flush();
                }

                // モーションリストの数を書き込む
                bw.Write(mList.Count);

                // モーションデータを書き込む
                for (int i = 0; i < mList.Count; i++)
                {
                    //名前を書き込む
                    bw.Write(mList[i].mName);
                    //モーションリストの数を書き込む
                    bw.Write(mList[i].Count);
                    //時間と番号を書き込む
                    for (int j = 0; j < mList[i].Count; j++)
                    {
                        bw.Write(mList[i].Time[j]);
                        // The position is cast to ushort, matching ReadUInt16 on load; a -1 from
                        // Search becomes 65535.
                        bw.Write((ushort)Search(mList[i].cObj[j]));
                    }   
                    bw.Flush();
                }

            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                flg = false;
            }
            finally
            {
                if (bw != null)
                    bw.Close();
            }

            return flg;
        }
    }

    // 複数個のキーフレームを読み込む用のモーションクラス
    public class Motion2 : BaseMotion
    {
        /// <summary>
        /// capObj is a third list kept index-aligned with keyData and mObj. The overrides below
        /// extend Delete, DeleteAll and Exchange to it, and entries must be added through the Add
        /// and Insert overloads that take cap to keep it aligned.
        /// </summary>
        public List<object> capObj;

        public Motion2()
        {
            capObj = new List<object>();
        }

        // リストに追加
        public void Add(KeyframeData kd, object obj,object cap)
        {
            KeyframeData nKd = new KeyframeData(kd.Count);
            for (int i = 0; i < nKd.Count; i++)
            {
                Array.Copy(kd.Len, nKd.Len, nKd.Count);
                Array.Copy(kd.Rot, nKd.Rot, nKd.Count);
            }
            nKd.Time = kd.Time;
            keyData.Add(nKd);
            mObj.Add(obj);

            capObj.Add(cap);
        }

        // リストに挿入
        // [kd]KeyframeData挿入位置
        // [obj]Object挿入位置
        public void Insert(int idx, KeyframeData kd, object obj, object cap)
        {
            KeyframeData nKd = new KeyframeData(kd.Count);
            for (int i = 0; i < nKd.Count; i++)
            {
                Array.Copy(kd.Len, nKd.Len, nKd.Count);
                Array.Copy(kd.Rot, nKd.Rot, nKd.Count);
            }
            nKd.Time = kd.Time;
            keyData.Insert(idx, nKd);
            mObj.Insert(idx, obj);

            capObj.Insert(idx, cap);
        }

        // リストから削除
        // [idx]削除位置
        public override void Delete(int idx)
        {
            // The base removes the entry from keyData and mObj first; the same index then comes
            // out of capObj.
            base.Delete(idx);
            capObj.RemoveAt(idx);
        }

        // すべて削除
        public override void DeleteAll()
        {
            base.DeleteAll();
            capObj.Clear();
        }

        // 要素を入れ替え
        // [idx1]入れ替え位置1
        // [idx2]入れ替え位置2
        public override void Exchange(int idx1, int idx2)
        {
            base.Exchange(idx1, idx2);

            object data = capObj[idx1];
            capObj[idx1] = capObj[idx2];
            capObj[idx2] = data;
        }
    }
}
