namespace BMTool
{
	partial class PropForm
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
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "X値を増やす",
            "D"}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "X値を減らす",
            "A"}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "Y値を増やす",
            "W"}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
            "Y値を減らす",
            "S"}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] {
            "Z値を増やす",
            "E"}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
            "Z値を減らす",
            "Q"}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
            "ボーンを伸ばす",
            "1"}, -1);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new string[] {
            "ボーンを縮める",
            "2"}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new string[] {
            "リセット",
            "R"}, -1);
			this.tabCtrlProp = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.chbBoneCenter = new System.Windows.Forms.CheckBox();
			this.numUDfps = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.numUDTime = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.numUDObjScale = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.numUDScreenH = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.numUDScreenW = new System.Windows.Forms.NumericUpDown();
			this.numUDLogMax = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBoxKeyCfg = new System.Windows.Forms.GroupBox();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.btnSetKey = new System.Windows.Forms.Button();
			this.cbKeyValue = new System.Windows.Forms.ComboBox();
			this.checkBoxUseKey = new System.Windows.Forms.CheckBox();
			this.numUDLen = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.numUDRot = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.labelColorBoneSel = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.labelColorBone = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.labelColorPtSel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.labelColorPt = new System.Windows.Forms.Label();
			this.labelColorBack = new System.Windows.Forms.Label();
			this.labelColorWF = new System.Windows.Forms.Label();
			this.btnPropOk = new System.Windows.Forms.Button();
			this.btnPropCancel = new System.Windows.Forms.Button();
			this.colorDlg = new System.Windows.Forms.ColorDialog();
			this.tabCtrlProp.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDfps)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDObjScale)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDScreenH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDScreenW)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDLogMax)).BeginInit();
			this.tabPage2.SuspendLayout();
			this.groupBoxKeyCfg.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDLen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDRot)).BeginInit();
			this.tabPage3.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabCtrlProp
			// 
			this.tabCtrlProp.Controls.Add(this.tabPage1);
			this.tabCtrlProp.Controls.Add(this.tabPage2);
			this.tabCtrlProp.Controls.Add(this.tabPage3);
			this.tabCtrlProp.Location = new System.Drawing.Point(0, 0);
			this.tabCtrlProp.Name = "tabCtrlProp";
			this.tabCtrlProp.SelectedIndex = 0;
			this.tabCtrlProp.Size = new System.Drawing.Size(310, 296);
			this.tabCtrlProp.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.chbBoneCenter);
			this.tabPage1.Controls.Add(this.numUDfps);
			this.tabPage1.Controls.Add(this.label13);
			this.tabPage1.Controls.Add(this.numUDTime);
			this.tabPage1.Controls.Add(this.label11);
			this.tabPage1.Controls.Add(this.numUDObjScale);
			this.tabPage1.Controls.Add(this.label8);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.numUDLogMax);
			this.tabPage1.Controls.Add(this.label7);
			this.tabPage1.Location = new System.Drawing.Point(4, 21);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(302, 271);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "全体";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// chbBoneCenter
			// 
			this.chbBoneCenter.AutoSize = true;
			this.chbBoneCenter.Location = new System.Drawing.Point(7, 112);
			this.chbBoneCenter.Name = "chbBoneCenter";
			this.chbBoneCenter.Size = new System.Drawing.Size(259, 16);
			this.chbBoneCenter.TabIndex = 24;
			this.chbBoneCenter.Text = "ボーンを選択した時そのボーンを視点の中心にする";
			this.chbBoneCenter.UseVisualStyleBackColor = true;
			// 
			// numUDfps
			// 
			this.numUDfps.Location = new System.Drawing.Point(126, 85);
			this.numUDfps.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numUDfps.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numUDfps.Name = "numUDfps";
			this.numUDfps.Size = new System.Drawing.Size(49, 19);
			this.numUDfps.TabIndex = 23;
			this.numUDfps.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(5, 87);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(38, 12);
			this.label13.TabIndex = 22;
			this.label13.Text = "FPS値";
			// 
			// numUDTime
			// 
			this.numUDTime.Location = new System.Drawing.Point(126, 60);
			this.numUDTime.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
			this.numUDTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numUDTime.Name = "numUDTime";
			this.numUDTime.Size = new System.Drawing.Size(49, 19);
			this.numUDTime.TabIndex = 21;
			this.numUDTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(5, 62);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(107, 12);
			this.label11.TabIndex = 20;
			this.label11.Text = "自動保存の間隔(秒)";
			// 
			// numUDObjScale
			// 
			this.numUDObjScale.DecimalPlaces = 2;
			this.numUDObjScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.numUDObjScale.Location = new System.Drawing.Point(126, 35);
			this.numUDObjScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numUDObjScale.Name = "numUDObjScale";
			this.numUDObjScale.Size = new System.Drawing.Size(49, 19);
			this.numUDObjScale.TabIndex = 19;
			this.numUDObjScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(5, 37);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(102, 12);
			this.label8.TabIndex = 18;
			this.label8.Text = "オブジェクトの拡大率";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.numUDScreenH);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.numUDScreenW);
			this.groupBox2.Location = new System.Drawing.Point(184, 6);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(111, 69);
			this.groupBox2.TabIndex = 17;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "3D画面のサイズ";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(10, 19);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(17, 12);
			this.label9.TabIndex = 13;
			this.label9.Text = "幅";
			// 
			// numUDScreenH
			// 
			this.numUDScreenH.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numUDScreenH.Location = new System.Drawing.Point(41, 42);
			this.numUDScreenH.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numUDScreenH.Minimum = new decimal(new int[] {
            480,
            0,
            0,
            0});
			this.numUDScreenH.Name = "numUDScreenH";
			this.numUDScreenH.Size = new System.Drawing.Size(62, 19);
			this.numUDScreenH.TabIndex = 15;
			this.numUDScreenH.Value = new decimal(new int[] {
            480,
            0,
            0,
            0});
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(10, 44);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(25, 12);
			this.label10.TabIndex = 16;
			this.label10.Text = "高さ";
			// 
			// numUDScreenW
			// 
			this.numUDScreenW.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numUDScreenW.Location = new System.Drawing.Point(41, 17);
			this.numUDScreenW.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.numUDScreenW.Minimum = new decimal(new int[] {
            640,
            0,
            0,
            0});
			this.numUDScreenW.Name = "numUDScreenW";
			this.numUDScreenW.Size = new System.Drawing.Size(62, 19);
			this.numUDScreenW.TabIndex = 14;
			// 
			// numUDLogMax
			// 
			this.numUDLogMax.Location = new System.Drawing.Point(126, 10);
			this.numUDLogMax.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numUDLogMax.Name = "numUDLogMax";
			this.numUDLogMax.Size = new System.Drawing.Size(49, 19);
			this.numUDLogMax.TabIndex = 10;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(5, 12);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(111, 12);
			this.label7.TabIndex = 8;
			this.label7.Text = "履歴の最大保存件数";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBoxKeyCfg);
			this.tabPage2.Controls.Add(this.checkBoxUseKey);
			this.tabPage2.Controls.Add(this.numUDLen);
			this.tabPage2.Controls.Add(this.label2);
			this.tabPage2.Controls.Add(this.numUDRot);
			this.tabPage2.Controls.Add(this.label1);
			this.tabPage2.Location = new System.Drawing.Point(4, 21);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(302, 271);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "ボーン操作";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// groupBoxKeyCfg
			// 
			this.groupBoxKeyCfg.Controls.Add(this.listView1);
			this.groupBoxKeyCfg.Controls.Add(this.btnSetKey);
			this.groupBoxKeyCfg.Controls.Add(this.cbKeyValue);
			this.groupBoxKeyCfg.Location = new System.Drawing.Point(10, 97);
			this.groupBoxKeyCfg.Name = "groupBoxKeyCfg";
			this.groupBoxKeyCfg.Size = new System.Drawing.Size(234, 172);
			this.groupBoxKeyCfg.TabIndex = 8;
			this.groupBoxKeyCfg.TabStop = false;
			this.groupBoxKeyCfg.Text = "キーコンフィグ";
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9});
			this.listView1.Location = new System.Drawing.Point(6, 18);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(155, 145);
			this.listView1.TabIndex = 5;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "動作";
			this.columnHeader1.Width = 84;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "キー";
			this.columnHeader2.Width = 67;
			// 
			// btnSetKey
			// 
			this.btnSetKey.Location = new System.Drawing.Point(167, 44);
			this.btnSetKey.Name = "btnSetKey";
			this.btnSetKey.Size = new System.Drawing.Size(61, 27);
			this.btnSetKey.TabIndex = 7;
			this.btnSetKey.Text = "設定";
			this.btnSetKey.UseVisualStyleBackColor = true;
			this.btnSetKey.Click += new System.EventHandler(this.btnSetKey_Click);
			// 
			// cbKeyValue
			// 
			this.cbKeyValue.FormattingEnabled = true;
			this.cbKeyValue.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "0",
            "SPACE"});
			this.cbKeyValue.Location = new System.Drawing.Point(167, 18);
			this.cbKeyValue.Name = "cbKeyValue";
			this.cbKeyValue.Size = new System.Drawing.Size(61, 20);
			this.cbKeyValue.TabIndex = 6;
			// 
			// checkBoxUseKey
			// 
			this.checkBoxUseKey.AutoSize = true;
			this.checkBoxUseKey.Checked = true;
			this.checkBoxUseKey.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxUseKey.Location = new System.Drawing.Point(10, 75);
			this.checkBoxUseKey.Name = "checkBoxUseKey";
			this.checkBoxUseKey.Size = new System.Drawing.Size(145, 16);
			this.checkBoxUseKey.TabIndex = 4;
			this.checkBoxUseKey.Text = "キーを使ってのボーン操作";
			this.checkBoxUseKey.UseVisualStyleBackColor = true;
			// 
			// numUDLen
			// 
			this.numUDLen.DecimalPlaces = 5;
			this.numUDLen.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
			this.numUDLen.Location = new System.Drawing.Point(135, 43);
			this.numUDLen.Name = "numUDLen";
			this.numUDLen.Size = new System.Drawing.Size(79, 19);
			this.numUDLen.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(110, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "ボーンの長さの変化量";
			// 
			// numUDRot
			// 
			this.numUDRot.DecimalPlaces = 5;
			this.numUDRot.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
			this.numUDRot.Location = new System.Drawing.Point(135, 13);
			this.numUDRot.Name = "numUDRot";
			this.numUDRot.Size = new System.Drawing.Size(79, 19);
			this.numUDRot.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "ボーンの回転量";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.labelColorBoneSel);
			this.tabPage3.Controls.Add(this.label14);
			this.tabPage3.Controls.Add(this.label6);
			this.tabPage3.Controls.Add(this.labelColorBone);
			this.tabPage3.Controls.Add(this.label5);
			this.tabPage3.Controls.Add(this.label12);
			this.tabPage3.Controls.Add(this.label4);
			this.tabPage3.Controls.Add(this.labelColorPtSel);
			this.tabPage3.Controls.Add(this.label3);
			this.tabPage3.Controls.Add(this.labelColorPt);
			this.tabPage3.Controls.Add(this.labelColorBack);
			this.tabPage3.Controls.Add(this.labelColorWF);
			this.tabPage3.Location = new System.Drawing.Point(4, 21);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(302, 271);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "色";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// labelColorBoneSel
			// 
			this.labelColorBoneSel.BackColor = System.Drawing.Color.Yellow;
			this.labelColorBoneSel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelColorBoneSel.Location = new System.Drawing.Point(129, 135);
			this.labelColorBoneSel.Name = "labelColorBoneSel";
			this.labelColorBoneSel.Size = new System.Drawing.Size(40, 20);
			this.labelColorBoneSel.TabIndex = 15;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(8, 139);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(100, 12);
			this.label14.TabIndex = 14;
			this.label14.Text = "ボーンの色(選択時)";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 14);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(51, 12);
			this.label6.TabIndex = 6;
			this.label6.Text = "背景の色";
			// 
			// labelColorBone
			// 
			this.labelColorBone.BackColor = System.Drawing.Color.White;
			this.labelColorBone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelColorBone.Location = new System.Drawing.Point(129, 110);
			this.labelColorBone.Name = "labelColorBone";
			this.labelColorBone.Size = new System.Drawing.Size(40, 20);
			this.labelColorBone.TabIndex = 13;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 89);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(95, 12);
			this.label5.TabIndex = 4;
			this.label5.Text = "頂点の色(選択時)";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(8, 114);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(112, 12);
			this.label12.TabIndex = 12;
			this.label12.Text = "ボーンの色(非選択時)";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(107, 12);
			this.label4.TabIndex = 1;
			this.label4.Text = "頂点の色(非選択時)";
			// 
			// labelColorPtSel
			// 
			this.labelColorPtSel.BackColor = System.Drawing.Color.Red;
			this.labelColorPtSel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelColorPtSel.Location = new System.Drawing.Point(129, 85);
			this.labelColorPtSel.Name = "labelColorPtSel";
			this.labelColorPtSel.Size = new System.Drawing.Size(40, 20);
			this.labelColorPtSel.TabIndex = 11;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 39);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(102, 12);
			this.label3.TabIndex = 0;
			this.label3.Text = "ワイヤーフレームの色";
			// 
			// labelColorPt
			// 
			this.labelColorPt.BackColor = System.Drawing.Color.Cyan;
			this.labelColorPt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelColorPt.Location = new System.Drawing.Point(129, 60);
			this.labelColorPt.Name = "labelColorPt";
			this.labelColorPt.Size = new System.Drawing.Size(40, 20);
			this.labelColorPt.TabIndex = 10;
			// 
			// labelColorBack
			// 
			this.labelColorBack.BackColor = System.Drawing.SystemColors.Control;
			this.labelColorBack.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelColorBack.Location = new System.Drawing.Point(129, 10);
			this.labelColorBack.Name = "labelColorBack";
			this.labelColorBack.Size = new System.Drawing.Size(40, 20);
			this.labelColorBack.TabIndex = 8;
			// 
			// labelColorWF
			// 
			this.labelColorWF.BackColor = System.Drawing.Color.LimeGreen;
			this.labelColorWF.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelColorWF.Location = new System.Drawing.Point(129, 35);
			this.labelColorWF.Name = "labelColorWF";
			this.labelColorWF.Size = new System.Drawing.Size(40, 20);
			this.labelColorWF.TabIndex = 9;
			// 
			// btnPropOk
			// 
			this.btnPropOk.Location = new System.Drawing.Point(116, 302);
			this.btnPropOk.Name = "btnPropOk";
			this.btnPropOk.Size = new System.Drawing.Size(90, 25);
			this.btnPropOk.TabIndex = 1;
			this.btnPropOk.Text = "OK";
			this.btnPropOk.UseVisualStyleBackColor = true;
			this.btnPropOk.Click += new System.EventHandler(this.btnPropOk_Click);
			// 
			// btnPropCancel
			// 
			this.btnPropCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnPropCancel.Location = new System.Drawing.Point(215, 302);
			this.btnPropCancel.Name = "btnPropCancel";
			this.btnPropCancel.Size = new System.Drawing.Size(90, 25);
			this.btnPropCancel.TabIndex = 2;
			this.btnPropCancel.Text = "キャンセル";
			this.btnPropCancel.UseVisualStyleBackColor = true;
			this.btnPropCancel.Click += new System.EventHandler(this.btnPropCancel_Click);
			// 
			// PropForm
			// 
			this.AcceptButton = this.btnPropOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnPropCancel;
			this.ClientSize = new System.Drawing.Size(309, 334);
			this.Controls.Add(this.btnPropCancel);
			this.Controls.Add(this.btnPropOk);
			this.Controls.Add(this.tabCtrlProp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PropForm";
			this.ShowInTaskbar = false;
			this.Text = "プロパティ";
			this.tabCtrlProp.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDfps)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDObjScale)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numUDScreenH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDScreenW)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDLogMax)).EndInit();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.groupBoxKeyCfg.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numUDLen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUDRot)).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TabControl tabCtrlProp;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Button btnPropOk;
		private System.Windows.Forms.Button btnPropCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.NumericUpDown numUDLen;
		public System.Windows.Forms.NumericUpDown numUDRot;
		public System.Windows.Forms.CheckBox checkBoxUseKey;
		private System.Windows.Forms.ColorDialog colorDlg;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown numUDLogMax;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ComboBox cbKeyValue;
		private System.Windows.Forms.GroupBox groupBoxKeyCfg;
		private System.Windows.Forms.Button btnSetKey;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.NumericUpDown numUDScreenH;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown numUDScreenW;
		private System.Windows.Forms.NumericUpDown numUDObjScale;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown numUDTime;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown numUDfps;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Label labelColorBoneSel;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelColorBone;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label labelColorPtSel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelColorPt;
		private System.Windows.Forms.Label labelColorBack;
		private System.Windows.Forms.Label labelColorWF;
		private System.Windows.Forms.CheckBox chbBoneCenter;
	}
}
