/*
 * KeyframeData holds one pose as per-bone rotation and length arrays of equal size. MotionData
 * holds a motion as parallel arrays of frame times, keyframe indices and keyframe objects, sized
 * by CreateNew.
 */
using System;
using Microsoft.DirectX;

namespace BMTool
{
    // キーフレームのデータを持たせたクラス
    public class KeyframeData
    {
        // キーフレームの回転データ
        public Quaternion[] Rot;
        // キーフレームの長さデータ
        public float[] Len;

        // キーフレームにかかる時間
        public int Time;

        //キーフレームの個数
        public int Count
        {
            get { return Rot == null ? 0 : Rot.Length; }
        }

        // コンストラクタ
        public KeyframeData(int cnt)
        {
            // A non-positive count leaves both arrays null, so Count reports 0.
            if (cnt <= 0)
            {
                Rot = null;
                Len = null;
            }
            else
            {
                Rot = new Quaternion[cnt];
                Len = new Single[cnt];
            }
            Time = 100;
        }
    }

    public class MotionData
    {
        // モーションにかかるデータのフレーム
        public int[] Time;
        //データ番号
        public ushort[] Num;
        //オブジェクト
        public object[] cObj;
        //モーション名
        public string mName;

        //キーフレームの個数
        public int Count
        {
            // Count reads Num, so CreateNew must have run before it is used.
            get { return Num.Length; }
        }

        // モーションの作成
        // [cnt]作るキーフレームの個数
        public void CreateNew(int cnt)
        {
            Time = new int[cnt];
            Num = new ushort[cnt];
            cObj = new object[cnt];
        }
    }
}
