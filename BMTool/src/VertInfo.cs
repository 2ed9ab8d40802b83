/*
 * A small value type that pairs a mesh number and a vertex number with a weight.
 */
namespace BMTool
{
    // 頂点のウェイト情報
    public struct VertInfo
    {
        public short mnum;   // メッシュ番号
        public int vnum;     // 頂点番号
        public float weight; // ウェイト

        // コンストラクタ
        public VertInfo(short mnum, int vnum, float weight)
        {
            this.mnum = mnum;
            this.vnum = vnum;
            this.weight = weight;
        }
    }
}
