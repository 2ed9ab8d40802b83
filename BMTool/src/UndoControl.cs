/*
 * Keeps an undo/redo history of bone edits as a list with a cursor, LogIdx, which points at the
 * newest applied entry and is -1 when nothing can be undone. AddLog snapshots a bone into a
 * BoneValueLog or wraps it in a BoneLog. AddList trims the oldest entries and drops any redo tail,
 * and the Get methods move the cursor one step, so callers check CanUndo or CanRedo first.
 */
using System;
using System.Collections.Generic;

namespace BMTool
{
    //ログデータ抽象クラス
    public class LogData
    {
        public LogType Type;//ログの種類
    }

    //ボーンの移動、回転
    public class BoneValueLog:LogData
    {
        public int BoneNum;//ボーンの番号
        public Microsoft.DirectX.Quaternion Rot;//回転
        public float Len;//長さ

        //コンストラクタ
        public BoneValueLog(int num,Microsoft.DirectX.Quaternion Rot,float Len)
        {
            // Quaternion and float are value types, so the log keeps the values as they were when
            // it was created.
            BoneNum = num;
            this.Rot = Rot;
            this.Len = Len;
        }
    }

    //ボーンの追加、削除
    public class BoneLog : LogData
    {
        public BoneData bd;

        //コンストラクタ
        public BoneLog(BoneData bd) {

            this.bd = bd;
        
        }
    }

    // ログ処理クラス
    public class LogBuf
    {
        public System.Collections.Generic.List<LogData> LogList;//ログデータを格納しているリスト
        public int LogIdx;//ログカウント変数（０なら最初）
        public int MaxCnt;//最大ログ数

        // コンストラクタ
        public LogBuf()
        {
            LogList = new List<LogData>();
            LogIdx = -1;
            MaxCnt = 100;//ログの最大数

        }

        // ログの追加
        // [bd]追加するボーンデータ
        // [type]LogType
        public void AddLog(BoneData bd,LogType type)
        {
            LogData log = null;
            //もしログタイプがBoneValueLogだったら
            //BoneValueLogの構造体を作成する
            if(type == LogType.BoneValue)
                log = new BoneValueLog(bd.num, bd.Rot, bd.Length);
            //もしログタイプがBoneAddかBoneDeleteだったら
            //BoneLogの構造体を作成する
            else if (type == LogType.BoneAdd || type == LogType.BoneDelete)
                log = new BoneLog(bd);

            log.Type = type;

            //ログリストに追加
            AddList(log);
        }

        // LogDataのリストへの追加
        // [data]ログデータ
        private void AddList(LogData data)
        {
            //ログが多すぎた時は
            //ログリストを消してログ位置修正
            while (LogIdx >= MaxCnt - 1)//ログ最大数
            {
                // Cap example with MaxCnt 100: at LogIdx 99 (100 entries) the oldest entry is
                // removed and LogIdx becomes 98, then the add below brings the list back to 100,
                // so the history never exceeds MaxCnt.
                LogList.RemoveAt(0);
                LogIdx--;
            }
            //ログ位置が最後尾でない場合は、ログ位置より後ろのログを削除してから追加
            if (LogIdx != LogList.Count - 1)
            {
                // Adding after some undos discards the undone entries, so they can no longer be
                // redone.
                LogList.RemoveRange(LogIdx + 1, LogList.Count - LogIdx - 1);

                LogList.Add(data);
            }
            // ログ位置が最後の場合
            else
            {
                LogList.Add(data);
            }
            LogIdx++;
        }

        // Undo（前に戻る）
        public LogData GetUndoLog()
        {
            // Returns the entry at the old cursor, the one to revert, and leaves the cursor on the
            // entry before it.
            LogIdx--;
            return LogList[LogIdx + 1];
        }

        // Redo（後ろに戻る）
        public LogData  GetRedoLog()
        {
            // Moves forward first, then returns that entry, the one to reapply.
            LogIdx++;
            return LogList[LogIdx];
        }

        // Undo可能かをチェック
        public bool CanUndo()
        {
            if (LogIdx >= 0)
                return true;
            return false;
        }

        // Redo可能かをチェック
        public bool CanRedo()
        {
            if (LogIdx < LogList.Count - 1)
                return true;
            return false;
        }

        // Undo・Redoクリア
        public void Clear() 
        {
            LogList.Clear();    //ログリストを空にする
            LogIdx = -1;        //ログカウント数リセット
        }
    }
}
