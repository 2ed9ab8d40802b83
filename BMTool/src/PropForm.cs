/*
 * Copies settings from GD into the dialog's controls when the form is built, and copies them back
 * to GD only when OK is pressed, so Cancel or closing the window leaves GD untouched. Colours are
 * held in the BackColor of swatch labels, which a colour dialog edits. Each row of the key list
 * keeps, in its Tag, an index into both cbKeyValue's items and KeyIdx; the two share one order (A
 * to Z, 1 to 9, 0, SPACE), so one index gives both the displayed text and the DirectInput key.
 */
using System;
using System.Windows.Forms;

namespace BMTool
{
	public partial class PropForm:Form
	{
		/// <summary>
		/// DirectInput key codes in the same order as cbKeyValue's items, so KeyIdx[n] is the key
		/// shown as item n.
		/// </summary>
		int[] KeyIdx;
	
		public PropForm()
		{
			InitializeComponent();	//	フォーム初期化
			// Preset so that closing the form by any route other than OK reports Cancel.
			DialogResult	=	DialogResult.Cancel;
			
			// Each GD value must lie within its control's Minimum and Maximum, or setting Value
			// throws; for example a ScreenWidth under 640 fails here.
			numUDRot.Value	=	(decimal)GD.RotPow;		// 回転量
			numUDLen.Value	=	(decimal)GD.LenPow;		// 伸縮量
			checkBoxUseKey.Checked	=	GD.UseKey;			// キーを使用するかどうか
			
			labelColorBack.BackColor	=	GD.BackColor;
			labelColorWF.BackColor		=	GD.WFColor;
			labelColorPt.BackColor		=	GD.PtColor;
			labelColorPtSel.BackColor	=	GD.PtSelColor;
			labelColorBone.BackColor	=	GD.BoneColor;
			labelColorBoneSel.BackColor	=	GD.BoneSelColor;

			numUDLogMax.Value	=	GD.Log.MaxCnt;	// 最大履歴保存数
			numUDScreenW.Value	=	GD.ScreenWidth;	// 3D画面の幅
			numUDScreenH.Value	=	GD.ScreenHeight;	// 3D画面の高さ
			numUDObjScale.Value	=	(decimal)GD.ScaleVal;	// オブジェクトの拡大率

			// The interval is kept in milliseconds and shown in seconds, so 60000 appears as 60.
			numUDTime.Value	= GD.AutoSaveTime/1000;	// 自動保存の時間間隔
			numUDfps.Value	= GD.fps;	// FPS値

			chbBoneCenter.Checked	=	GD.isBoneCenter;	// ボーンを選択した時そのボーンを視点の中心にする

			// キー設定を初期化する
			KeyIdx	=	new int[]{(int)Microsoft.DirectX.DirectInput.Key.A,
								  (int)Microsoft.DirectX.DirectInput.Key.B,
								  (int)Microsoft.DirectX.DirectInput.Key.C,
								  (int)Microsoft.DirectX.DirectInput.Key.D,
								  (int)Microsoft.DirectX.DirectInput.Key.E,
								  (int)Microsoft.DirectX.DirectInput.Key.F,
								  (int)Microsoft.DirectX.DirectInput.Key.G,
								  (int)Microsoft.DirectX.DirectInput.Key.H,
								  (int)Microsoft.DirectX.DirectInput.Key.I,
								  (int)Microsoft.DirectX.DirectInput.Key.J,
								  (int)Microsoft.DirectX.DirectInput.Key.K,
								  (int)Microsoft.DirectX.DirectInput.Key.L,
								  (int)Microsoft.DirectX.DirectInput.Key.M,
								  (int)Microsoft.DirectX.DirectInput.Key.N,
								  (int)Microsoft.DirectX.DirectInput.Key.O,
								  (int)Microsoft.DirectX.DirectInput.Key.P,
								  (int)Microsoft.DirectX.DirectInput.Key.Q,
								  (int)Microsoft.DirectX.DirectInput.Key.R,
								  (int)Microsoft.DirectX.DirectInput.Key.S,
								  (int)Microsoft.DirectX.DirectInput.Key.T,
								  (int)Microsoft.DirectX.DirectInput.Key.U,
								  (int)Microsoft.DirectX.DirectInput.Key.V,
								  (int)Microsoft.DirectX.DirectInput.Key.W,
								  (int)Microsoft.DirectX.DirectInput.Key.X,
								  (int)Microsoft.DirectX.DirectInput.Key.Y,
								  (int)Microsoft.DirectX.DirectInput.Key.Z,
								  (int)Microsoft.DirectX.DirectInput.Key.D1,
								  (int)Microsoft.DirectX.DirectInput.Key.D2,
								  (int)Microsoft.DirectX.DirectInput.Key.D3,
								  (int)Microsoft.DirectX.DirectInput.Key.D4,
								  (int)Microsoft.DirectX.DirectInput.Key.D5,
								  (int)Microsoft.DirectX.DirectInput.Key.D6,
								  (int)Microsoft.DirectX.DirectInput.Key.D7,
								  (int)Microsoft.DirectX.DirectInput.Key.D8,
								  (int)Microsoft.DirectX.DirectInput.Key.D9,
								  (int)Microsoft.DirectX.DirectInput.Key.D0,
								  (int)Microsoft.DirectX.DirectInput.Key.Space};
			// This order must match the rows of listView1 and the Items[0] to Items[8] writes in
			// btnPropOk_Click.
			int[]	kv	=	{(int)GD.xPlus, (int)GD.xMin, (int)GD.yPlus, (int)GD.yMin, 
							(int)GD.zPlus, (int)GD.zMin, (int)GD.lenPlus, (int)GD.lenMin,
							(int)GD.Reset};
			// Finds each stored key's position in KeyIdx; a key not in the table leaves id at 0
			// and is shown as the first entry, "A".
			for(int i=0; i<kv.Length; i++){
				int id	=	0;
				for(int j=0; j<KeyIdx.Length; j++){
					if(KeyIdx[j]==kv[i]){
						id	=	j;
						break;
					}
				}
				// Shows the key name and stores its index, which btnSetKey_Click updates and
				// btnPropOk_Click turns back into a key code.
				listView1.Items[i].SubItems[1].Text	=	(string)cbKeyValue.Items[id];
				listView1.Items[i].Tag	=	id;
			}
			
			// Attached only after the checkbox has been given its loaded value, so loading does
			// not raise the handler.
			checkBoxUseKey.CheckedChanged	+=	new EventHandler(checkBoxUseKey_CheckedChanged);
			labelColorBack.Click	+=	new EventHandler(labelColor_Click);
			labelColorBone.Click	+=	new EventHandler(labelColor_Click);
			labelColorBoneSel.Click	+=	new EventHandler(labelColor_Click);
			labelColorPt.Click	+=	new EventHandler(labelColor_Click);
			labelColorPtSel.Click	+=	new EventHandler(labelColor_Click);
			labelColorWF.Click	+=	new EventHandler(labelColor_Click);
		}

		// キーを使用するかどうかを示すチェックボックス変更イベント
		private void checkBoxUseKey_CheckedChanged(object sender, EventArgs e)
		{
			if(checkBoxUseKey.Checked){
				groupBoxKeyCfg.Enabled	=	true;
			}else{
				groupBoxKeyCfg.Enabled	=	false;
			}
		}

		// OKボタンが押されたらプロパティの値を保存する
		private void btnPropOk_Click(object sender, EventArgs e)
		{
			GD.RotPow	=	(float)numUDRot.Value;		// ボーンの回転量
			GD.LenPow	=	(float)numUDLen.Value;		// ボーンの伸縮量	
			GD.UseKey	=	checkBoxUseKey.Checked;		// キーを使用するかどうか
			
			GD.BackColor	=	labelColorBack.BackColor;	// 背景色
			GD.WFColor		=	labelColorWF.BackColor;		// ワイヤーフレームの色
			GD.PtColor		=	labelColorPt.BackColor;		// 頂点の色
			GD.PtSelColor	=	labelColorPtSel.BackColor;	// 頂点の色(選択時)
			GD.BoneColor	=	labelColorBone.BackColor;	// ボーンの色
			GD.BoneSelColor	=	labelColorBoneSel.BackColor;// ボーンの色(選択時)

			GD.Log.MaxCnt	=	(int)numUDLogMax.Value;		// 最大履歴保存数
			GD.ScreenWidth	=	(int)numUDScreenW.Value;	// 3D画面の幅
			GD.ScreenHeight	=	(int)numUDScreenH.Value;	// 3D画面の高さ
			GD.ScaleVal		=	(float)numUDObjScale.Value;	// オブジェクトの拡大率

			// Turns seconds back into milliseconds, e.g. 60 becomes 60000.
			GD.AutoSaveTime	=(int)(numUDTime.Value*1000);	// 自動保存の時間間隔
			GD.fps			=	(UInt32)numUDfps.Value;		// FPS値

			GD.isBoneCenter	=	chbBoneCenter.Checked;		// ボーンを選択した時そのボーンを視点の中心にする

			// キーコンフィグを保存する
			if(GD.UseKey){
				// Runs only when key use is checked; otherwise any key changes made in the list
				// are dropped and GD keeps its old keys.
				GD.xPlus	=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[0].Tag];
				GD.xMin		=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[1].Tag];
				GD.yPlus	=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[2].Tag];
				GD.yMin		=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[3].Tag];
				GD.zPlus	=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[4].Tag];
				GD.zMin		=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[5].Tag];
				GD.lenPlus	=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[6].Tag];
				GD.lenMin	=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[7].Tag];
				GD.Reset	=	(Microsoft.DirectX.DirectInput.Key)KeyIdx[(int)listView1.Items[8].Tag];
			}
			// Setting OK before Close lets the caller of ShowDialog see that the settings were
			// applied.
			DialogResult	=	DialogResult.OK;
			Close();
		}

		private void btnPropCancel_Click(object sender, EventArgs e)
		{
			DialogResult	=	DialogResult.Cancel;
			Close();
		}

		private void labelColor_Click(object sender, EventArgs e)
		{
			// Cancelling the colour dialog leaves the clicked swatch unchanged; the swatch that
			// raised the event is the one recoloured.
			if(colorDlg.ShowDialog(this)==DialogResult.OK){
				((Label)sender).BackColor	=	colorDlg.Color;
			}
			tabPage3.Select();
		}

		private void btnSetKey_Click(object sender, EventArgs e)
		{
			// Does nothing unless a row is selected and a listed key is chosen; text typed into
			// the combo box that matches no item leaves SelectedIndex at -1.
			if(listView1.SelectedItems.Count==0 || cbKeyValue.SelectedIndex==-1) return;
			listView1.SelectedItems[0].SubItems[1].Text	=	(string)cbKeyValue.SelectedItem;
			listView1.SelectedItems[0].Tag	=	cbKeyValue.SelectedIndex;
		}
	}
}
