namespace BMTool
{
	partial class Form1
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null)){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOpenModel = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOpenMotion = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAddMotion = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSaveMotion = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRedo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAddBone = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDeleteBone = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSetVertex = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTool = new System.Windows.Forms.ToolStripMenuItem();
			this.menuVInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuProp = new System.Windows.Forms.ToolStripMenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelSide = new System.Windows.Forms.Panel();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btnCapture = new System.Windows.Forms.Button();
			this.btnDelKey = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.menuStrip1.SuspendLayout();
			this.panelSide.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuTool});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(800, 24);
			this.menuStrip1.TabIndex = 0;
			// 
			// menuFile
			// 
			this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOpenModel,
            new System.Windows.Forms.ToolStripSeparator(),
            this.menuOpenMotion,
            this.menuAddMotion,
            this.menuSaveMotion,
            new System.Windows.Forms.ToolStripSeparator(),
            this.menuExit});
			this.menuFile.Name = "menuFile";
			this.menuFile.Text = "ファイル(&F)";
			// 
			// menuOpenModel
			// 
			this.menuOpenModel.Name = "menuOpenModel";
			this.menuOpenModel.Text = "モデルを開く(&O)...";
			this.menuOpenModel.Click += new System.EventHandler(this.menuOpenModel_Click);
			// 
			// menuOpenMotion
			// 
			this.menuOpenMotion.Name = "menuOpenMotion";
			this.menuOpenMotion.Text = "モーションを開く(&M)...";
			this.menuOpenMotion.Click += new System.EventHandler(this.menuOpenMotion_Click);
			// 
			// menuAddMotion
			// 
			this.menuAddMotion.Name = "menuAddMotion";
			this.menuAddMotion.Text = "モーションを追加して開く(&A)...";
			this.menuAddMotion.Click += new System.EventHandler(this.menuAddMotion_Click);
			// 
			// menuSaveMotion
			// 
			this.menuSaveMotion.Name = "menuSaveMotion";
			this.menuSaveMotion.Text = "モーションを保存(&S)...";
			this.menuSaveMotion.Click += new System.EventHandler(this.menuSaveMotion_Click);
			// 
			// menuExit
			// 
			this.menuExit.Name = "menuExit";
			this.menuExit.Text = "終了(&X)";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUndo,
            this.menuRedo,
            new System.Windows.Forms.ToolStripSeparator(),
            this.menuAddBone,
            this.menuDeleteBone,
            new System.Windows.Forms.ToolStripSeparator(),
            this.menuSetVertex});
			this.menuEdit.Name = "menuEdit";
			this.menuEdit.Text = "編集(&E)";
			// 
			// menuUndo
			// 
			this.menuUndo.Name = "menuUndo";
			this.menuUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.menuUndo.Text = "元に戻す(&U)";
			this.menuUndo.Click += new System.EventHandler(this.menuUndo_Click);
			// 
			// menuRedo
			// 
			this.menuRedo.Name = "menuRedo";
			this.menuRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
			this.menuRedo.Text = "やり直し(&R)";
			this.menuRedo.Click += new System.EventHandler(this.menuRedo_Click);
			// 
			// menuAddBone
			// 
			this.menuAddBone.Name = "menuAddBone";
			this.menuAddBone.Text = "ボーンを追加(&B)";
			this.menuAddBone.Click += new System.EventHandler(this.menuAddBone_Click);
			// 
			// menuDeleteBone
			// 
			this.menuDeleteBone.Name = "menuDeleteBone";
			this.menuDeleteBone.Text = "ボーンを削除(&D)";
			this.menuDeleteBone.Click += new System.EventHandler(this.menuDeleteBone_Click);
			// 
			// menuSetVertex
			// 
			this.menuSetVertex.Name = "menuSetVertex";
			this.menuSetVertex.Text = "選択した頂点をボーンに割り当てる(&V)";
			this.menuSetVertex.Click += new System.EventHandler(this.menuSetVertex_Click);
			// 
			// menuTool
			// 
			this.menuTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuVInfo,
            this.menuProp});
			this.menuTool.Name = "menuTool";
			this.menuTool.Text = "ツール(&T)";
			// 
			// menuVInfo
			// 
			this.menuVInfo.Name = "menuVInfo";
			this.menuVInfo.Text = "頂点情報(&I)";
			this.menuVInfo.Click += new System.EventHandler(this.menuVInfo_Click);
			// 
			// menuProp
			// 
			this.menuProp.Name = "menuProp";
			this.menuProp.Text = "プロパティ(&P)...";
			this.menuProp.Click += new System.EventHandler(this.menuProp_Click);
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(640, 480);
			this.panel1.TabIndex = 1;
			this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
			// 
			// panelSide
			// 
			this.panelSide.Controls.Add(this.treeView1);
			this.panelSide.Controls.Add(this.listBox1);
			this.panelSide.Controls.Add(this.btnCapture);
			this.panelSide.Controls.Add(this.btnDelKey);
			this.panelSide.Controls.Add(this.btnUp);
			this.panelSide.Controls.Add(this.btnDown);
			this.panelSide.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelSide.Location = new System.Drawing.Point(640, 24);
			this.panelSide.Name = "panelSide";
			this.panelSide.Size = new System.Drawing.Size(160, 480);
			this.panelSide.TabIndex = 2;
			// 
			// treeView1
			// 
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.treeView1.HideSelection = false;
			this.treeView1.Location = new System.Drawing.Point(3, 3);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(154, 220);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listBox1.IntegralHeight = false;
			this.listBox1.Location = new System.Drawing.Point(3, 229);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(154, 186);
			this.listBox1.TabIndex = 1;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// btnCapture
			// 
			this.btnCapture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCapture.Enabled = false;
			this.btnCapture.Location = new System.Drawing.Point(3, 421);
			this.btnCapture.Name = "btnCapture";
			this.btnCapture.Size = new System.Drawing.Size(75, 25);
			this.btnCapture.TabIndex = 2;
			this.btnCapture.Text = "キャプチャ";
			this.btnCapture.UseVisualStyleBackColor = true;
			this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
			// 
			// btnDelKey
			// 
			this.btnDelKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelKey.Location = new System.Drawing.Point(82, 421);
			this.btnDelKey.Name = "btnDelKey";
			this.btnDelKey.Size = new System.Drawing.Size(75, 25);
			this.btnDelKey.TabIndex = 3;
			this.btnDelKey.Text = "削除";
			this.btnDelKey.UseVisualStyleBackColor = true;
			this.btnDelKey.Click += new System.EventHandler(this.btnDelKey_Click);
			// 
			// btnUp
			// 
			this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnUp.Location = new System.Drawing.Point(3, 452);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(75, 25);
			this.btnUp.TabIndex = 4;
			this.btnUp.Text = "上へ";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDown.Location = new System.Drawing.Point(82, 452);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(75, 25);
			this.btnDown.TabIndex = 5;
			this.btnDown.Text = "下へ";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// timer2
			// 
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 504);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panelSide);
			this.Controls.Add(this.menuStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "BMTool";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.panelSide.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuFile;
		private System.Windows.Forms.ToolStripMenuItem menuOpenModel;
		private System.Windows.Forms.ToolStripMenuItem menuOpenMotion;
		private System.Windows.Forms.ToolStripMenuItem menuAddMotion;
		private System.Windows.Forms.ToolStripMenuItem menuSaveMotion;
		private System.Windows.Forms.ToolStripMenuItem menuExit;
		private System.Windows.Forms.ToolStripMenuItem menuEdit;
		private System.Windows.Forms.ToolStripMenuItem menuUndo;
		private System.Windows.Forms.ToolStripMenuItem menuRedo;
		private System.Windows.Forms.ToolStripMenuItem menuAddBone;
		private System.Windows.Forms.ToolStripMenuItem menuDeleteBone;
		private System.Windows.Forms.ToolStripMenuItem menuSetVertex;
		private System.Windows.Forms.ToolStripMenuItem menuTool;
		private System.Windows.Forms.ToolStripMenuItem menuVInfo;
		private System.Windows.Forms.ToolStripMenuItem menuProp;
		public System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelSide;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btnCapture;
		private System.Windows.Forms.Button btnDelKey;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
	}
}
