/*
 * Holds a skeleton as a tree of BoneData nodes under a root numbered -1 and offers three recursive
 * helpers over that tree. The helpers are a depth-first search by bone number, a pre-order
 * flattening into a list, and a position recalculation that visits each node before its children.
 */
using System.Collections.Generic;

namespace BMTool
{
    // ボーン全体（スケルトン）
    public class Bone
    {
        // 原点。最初のボーンはここにぶら下がる（ボーン数には含めない）
        public BoneData root;
        // ボーン数（ボーン番号は0～boneCnt-1）
        public int boneCnt;

        // コンストラクタ
        public Bone()
        {
            root = new BoneData();
            // -1 keeps the root outside the 0..boneCnt-1 range; Search also never tests the node
            // it starts from, only its descendants.
            root.num = -1;
            boneCnt = 0;
        }

        // root より下から番号numのボーンを探す。無ければnull
        public static BoneData Search(BoneData root, int num)
        {
            foreach (BoneData bd in root.child)
            {
                if (bd.num == num)
                    return bd;
                BoneData ret = Search(bd, num);
                if (ret != null)
                    return ret;
            }
            return null;
        }

        // bdとその下のボーンをすべてlistに入れる
        public static List<BoneData> GetList(BoneData bd, List<BoneData> list)
        {
            list.Add(bd);
            foreach (BoneData c in bd.child)
                GetList(c, list);
            return list;
        }

        // bdとその下のボーンの位置を計算し直す
        public static void CalcAll(BoneData bd)
        {
            // A parent's CalcPos runs before any of its children's, so a subtree is refreshed
            // top-down.
            bd.CalcPos();
            foreach (BoneData c in bd.child)
                CalcAll(c);
        }
    }
}
