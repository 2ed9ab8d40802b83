/*
 * A tool window lists the distinct bone and weight combinations of the vertices currently marked
 * IsSelect in the main form's vertex data, with one list group per combination. Double-clicking a
 * row marks as selected exactly those vertices whose bones and weights match that row's group in
 * order, and clears the rest. The window can sit inside the main form or float as an owned window,
 * and its position, child mode and visibility are kept in GD.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BMTool
{
    // 頂点情報フォームクラス
    public class VInfoForm : System.Windows.Forms.Form
    {
        #region 作成コード
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ColumnHeader CHBone;
        private System.Windows.Forms.ColumnHeader CHWeight;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox checkBox1;

        public System.Windows.Forms.ListView listView1;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.CHBone = new System.Windows.Forms.ColumnHeader();
            this.CHWeight = new System.Windows.Forms.ColumnHeader();
            this.button1 = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CHBone,
            this.CHWeight});
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.Location = new System.Drawing.Point(5, 26);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(184, 221);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // CHBone
            // 
            this.CHBone.Text = "ボーン";
            this.CHBone.Width = 100;
            // 
            // CHWeight
            // 
            this.CHWeight.Text = "ウェイト";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(56, 253);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 25);
            this.button1.TabIndex = 1;
            this.button1.Text = "更新";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(5, 3);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(79, 16);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "子ウィンドウ";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // VInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(194, 288);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "VInfoForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "頂点情報";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Main form that supplies the vertex data (Vert) and the LoadFlg check.
        /// </summary>
        private Form1 f;

        // コンストラクタ
        public VInfoForm(Form1 frm)
        {
            // デザイナ サポートに必要です
            InitializeComponent();
            f = frm;
            // Fills the list once, before any handlers are attached.
            button1_Click(null, null);
            // Location and Checked are set before their handlers are attached below, so these
            // assignments neither write back to GD nor switch the window into child mode.
            this.Location = GD.viFormPos;

            checkBox1.Checked = GD.viChild;

            // イベントハンドラ登録
            this.LocationChanged +=new EventHandler(VInfoForm_LocationChanged);
            this.FormClosing += new FormClosingEventHandler(VInfoForm_FormClosing);
            listView1.DoubleClick +=new EventHandler(listView1_DoubleClick);
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
        }
        #endregion

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Child mode: a top-level form cannot be added to another control, so TopLevel is
            // turned off before Parent is set. Leaving child mode uses the reverse order, and
            // Show(f) makes the form a window owned by the main form.
            if (checkBox1.Checked)
            {
                this.Hide();
                this.TopLevel = false;
                this.Parent = f;
                this.Visible = true;
                this.BringToFront();
            }
            else
            {
                this.Visible = false;
                this.Parent = null;
                this.TopLevel = true;
                this.Show(f);
            }
            GD.viChild = checkBox1.Checked;
        }

        // 二重クリック時のイベント(当たり判定変更)
        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            // Uses the group of the first selected row, then gathers every row of that group in
            // list order.
            ListViewGroup selectGroup;
            List<ListViewItem> items = new List<ListViewItem>();

            // 選択したlistViewのGroupを選択
            selectGroup = listView1.SelectedItems[0].Group;

            // Groupと同じ名前のボーンをリストに追加
            foreach (ListViewItem lvi in listView1.Items)
            {
                if (lvi.Group.Name == selectGroup.Name)
                    items.Add(lvi);
            }

            // 上でできたリストをボーンの名前、ウェイトの種類に分割して
            //頂点データの中のIsSelectが同じ種類のウェイトのみをtrueにする
            string[] name = new string[items.Count];         // ボーンの名前
            float[] weight = new float[items.Count];         // ウェイト

            for (int i = 0; i < name.Length; i++)
            {
                name[i] = items[i].Text;                     // ボーンの名前
                // The weight text was produced by Convert.ToString in button1_Click, so it parses
                // back to the rounded value shown.
                weight[i] = Convert.ToSingle(items[i].SubItems[1].Text);   //ウェイト
            }

            foreach (VertexData vData in f.Vert)
            {
                foreach (OneVertexData oData in vData.VD)
                {
                    // Only vertices with the same number of bone influences can match, and order
                    // matters, so bones A,B and B,A are different combinations.
                    if (oData.BoneCnt == items.Count)
                    {
                        // ボーン名とウェイトが一致した場合Trueを代入（ウェイトは表示と同じ桁に丸めて比べる）
                        int i;
                        for (i = 0; i < oData.BoneCnt; i++)
                        {
                            // Each vertex weight goes through the same string round trip as the
                            // displayed text, so values that differ only beyond the displayed
                            // digits still match; bones are compared by their tree node text,
                            // position by position.
                            if ((oData.bone[i].bd.tNode.Text != name[i]) || (Convert.ToSingle(Convert.ToString(oData.bone[i].Weight)) != weight[i]))
                                break;
                        }
                        // ループが最後までいった場合(ボーン名とウェイトが一致した場合)
                        if (i >= oData.BoneCnt)
                            oData.IsSelect = true;
                        // いってない場合
                        else
                            oData.IsSelect = false;
                    }
                    else
                        oData.IsSelect = false;
                }
            }
        }

        private void VInfoForm_LocationChanged(object sender, EventArgs e)
        {
            GD.viFormPos = this.Location;
        }

        private void VInfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user clears the show setting; a close because the owner or the
            // application is closing keeps it.
            if (e.CloseReason == CloseReason.UserClosing)
                GD.viFormShow = false;
        }
        
        // 頂点情報更新
        public void button1_Click(object sender, EventArgs e)
        {
            // ファイルが読み込まれていない場合return
            if (!f.LoadFlg)
                return;

            // Rebuilds the list: collect the selected vertices, drop duplicates, then add one
            // group with one row per bone for each remaining vertex.
            List<OneVertexData> result = new List<OneVertexData>(); //表示するのはここの情報

            listView1.Groups.Clear();
            listView1.Items.Clear();


            // リストを作る
            foreach (VertexData Vdata in f.Vert)
            {
                foreach (OneVertexData Odata in Vdata.VD)
                {
                    if (Odata.IsSelect)
                        result.Add(Odata);
                }
            }

            // 情報のかぶり削除
            for (int i = 0; i < result.Count; i++)
            {
                // Two vertices are duplicates when they have the same bone count and the same
                // BoneData objects with equal weights in the same order; after RemoveAt(j), j--
                // makes the loop re-check the element that shifted into slot j.
                for (int j = i + 1; j < result.Count; j++)
                {
                    // ボーンの数が等しいか
                    if (result[i].BoneCnt != result[j].BoneCnt)
                        continue;
                    int k;
                    // ボーンの数だけ、ボーンが一致しているか
                    for (k = 0; k < result[i].BoneCnt; k++)
                    {
                        if (result[i].bone[k].bd != result[j].bone[k].bd ||
                            result[i].bone[k].Weight != result[j].bone[k].Weight)
                            break;
                    }
                    //一致
                    if (k >= result[i].BoneCnt)
                    {
                        result.RemoveAt(j);
                        j--;
                    }
                }
            }

            // listView1にボーン数分表示
            // ボーン数でグループ分け
            for (int i = 0; i < result.Count; i++)
            {
                // Group names Group0, Group1 and so on follow the order of result;
                // listView1_DoubleClick matches rows by this name.
                string txt = "Group" + i;//グループ名
                listView1.Groups.Add(txt, txt);//グループをリストビューに追加

                //ここでグループ同じ番号だけ、listViewに表示
                for (int j = 0; j < result[i].BoneCnt; j++)
                {
                    // The row is created in the group just added, which is the last one in Groups.
                    ListViewItem lvi = new ListViewItem(listView1.Groups[(listView1.Groups.Count - 1)]);
                    lvi.Text = result[i].bone[j].bd.tNode.Text;
                    lvi.SubItems.Add(Convert.ToString(result[i].bone[j].Weight));

                    listView1.Items.Add(lvi);
                }
            }
        }
    }
}
