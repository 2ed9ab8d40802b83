/*
 * Runs the editor window. It loads a model, builds a bone tree mirrored in treeView1, poses bones
 * from the keyboard, binds picked vertices to bones with equal weights, captures poses as
 * keyframes and loads or saves motion files. Each timer1 tick polls input and renders; each timer2
 * tick autosaves to the last motion file. Adding and deleting bones, and each keyboard posing run,
 * push entries to GD.Log, and DoLog replays them. Bone numbers stay contiguous 0..boneCnt-1
 * through renumbering in AttachBone and RemoveBone, and keyframes index bones by that number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using MyLib.DInput;

namespace BMTool
{
	public partial class Form1:Form
	{
		/// <summary>
		/// Binary is the second filter entry, which is why FilterIndex == 2 selects the binary load
		/// and save.
		/// </summary>
		const string MotionFilter = "BMOTTXT テキスト形式 (*.txt)|*.txt|BMOTBIN バイナリ形式 (*.bin)|*.bin";

		public Direct3D d3d;		// 3D画面
		public MyObject obj;		// 読み込んだモデル
		public VertexData[] Vert;	// メッシュごとの頂点情報
		public bool LoadFlg;		// モデルを読み込んだかどうか
		public Bone bone;			// ボーン
		public Motion motion;		// キーフレーム

		/// <summary>
		/// Stays null until a motion is opened without adding, or saved, so timer2 does nothing
		/// until then.
		/// </summary>
		string motionFile;		// 最後に開いた・保存したモーションファイル（自動保存先）
		bool motionBin;			// そのファイルがBMOTBINかどうか
		KeyControl key;
		MouseControl mouse;
		bool keyOn;				// 前のフレームでボーンを動かすキーが押されていたか
		VInfoForm viForm;

		public Form1(Direct3D d3d)
		{
			InitializeComponent();	//	フォーム初期化
			GD.Log = new LogBuf();
			bone = new Bone();
			motion = new Motion();
			Vert = new VertexData[0];
			SetScreenSize();

			key = new KeyControl();
			key.Init(this.Handle);
			mouse = new MouseControl();
			mouse.Init(panel1.Handle);
			this.d3d = d3d;
			// On failure the constructor returns before the timers start, so no frame is ever
			// rendered.
			if (!d3d.InitD3D(this))
			{
				MessageBox.Show("Direct3Dを初期化できません");
				return;
			}

			// Truncates to whole milliseconds: 60 fps gives 16.
			timer1.Interval = (int)(1000 / GD.fps);
			timer2.Interval = GD.AutoSaveTime;
			timer1.Start();
			timer2.Start();
		}

		// 3D画面の大きさをGDに合わせる
		private void SetScreenSize()
		{
			panel1.Size = new Size(GD.ScreenWidth, GD.ScreenHeight);
			// Height is panel1.Bottom, so the 24-pixel menu is included: a 640x480 panel with the
			// 160-wide side panel gives 800x504.
			ClientSize = new Size(panel1.Right + panelSide.Width, panel1.Bottom);
		}

		// 選択中のボーン
		private BoneData SelBone
		{
			get { return treeView1.SelectedNode == null ? null : (BoneData)treeView1.SelectedNode.Tag; }
		}

		// 1フレームの処理
		private void timer1_Tick(object sender, EventArgs e)
		{
			if (GD.UseKey)
			{
				MoveBone();
			}
			MoveCamera();
			d3d.Render();
		}

		// 選択中のボーンをキーで動かす。キーを押し始めた時に1回だけログをとる
		private void MoveBone()
		{
			// The first six keys are +/- pairs per axis: key i rotates about axis[i / 2], positive
			// when i is even (i = 3, yMin, turns about Y by -RotPow).
			Key[] keys = { GD.xPlus, GD.xMin, GD.yPlus, GD.yMin, GD.zPlus, GD.zMin, GD.lenPlus, GD.lenMin, GD.Reset };
			Vector3[] axis = { new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1) };
			BoneData bd = SelBone;
			key.GetKeyState();
			bool on = false;
			foreach (Key k in keys)
			{
				on |= key.KeyCheck(k);
			}
			if (bd == null || !on)
			{
				keyOn = false;
				return;
			}
			// Logs only on the first tick of a press, so one undo reverts a whole held movement.
			if (!keyOn)
			{
				GD.Log.AddLog(bd, LogType.BoneValue);
			}
			keyOn = true;

			for (int i = 0; i < 6; i++)
			{
				if (key.KeyCheck(keys[i]))
				{
					// Multiplies onto the current rotation each tick, so holding a key keeps
					// turning the bone.
					bd.Rot *= Quaternion.RotationAxis(axis[i / 2], Geometry.DegreeToRadian(i % 2 == 0 ? GD.RotPow : -GD.RotPow));
				}
			}
			if (key.KeyCheck(GD.lenPlus)) bd.Length += GD.LenPow;
			if (key.KeyCheck(GD.lenMin)) bd.Length -= GD.LenPow;
			if (key.KeyCheck(GD.Reset))
			{
				bd.Rot = Quaternion.Identity;
				bd.Length = bd.SavLen;
			}
			Bone.CalcAll(bd);
		}

		// 右ボタンを押しながらマウスを動かすとカメラが回り、ホイールで近づく・離れる
		private void MoveCamera()
		{
			mouse.GetMouseState();
			if (mouse.button[1] != 0)
			{
				d3d.cam.rotY += mouse.state.X * 0.5f;
				d3d.cam.rotX += mouse.state.Y * 0.5f;
			}
			// A wheel delta of 120 changes Dist by 1.
			d3d.cam.Dist -= mouse.state.Z / 120f;
		}

		// ----- モデル -----

		private void menuOpenModel_Click(object sender, EventArgs e)
		{
			openFileDialog1.Filter = "モデルファイル (*.mqo;*.x)|*.mqo;*.x";
			openFileDialog1.FileName = "";
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				LoadModel(openFileDialog1.FileName);
			}
		}

		// モデルを読み込む。拡張子で読み込み関数を選ぶ
		public bool LoadModel(string fname)
		{
			MyObject o = new MyObject();
			LoadObjFunc func;
			// The extension test ignores case; every other extension goes to Load.
			if (Path.GetExtension(fname).ToLower() == ".x")
				func = f => o.LoadX(d3d.dev, f);
			else
				func = f => o.Load(d3d.dev, f);
			// If loading fails, the current model and Vert stay unchanged.
			if (!func(fname))
			{
				return false;
			}

			if (obj != null)
			{
				obj.Dispose();
			}
			obj = o;
			Vert = new VertexData[obj.mesh.Length];
			for (int m = 0; m < Vert.Length; m++)
			{
				// Copies each mesh's vertices into Vert, all unselected and unbound, for picking
				// and point drawing.
				CustomVertex.PositionNormalTextured[] v = (CustomVertex.PositionNormalTextured[])obj.mesh[m].LockVertexBuffer(
					typeof(CustomVertex.PositionNormalTextured), LockFlags.ReadOnly, obj.mesh[m].NumberVertices);
				obj.mesh[m].UnlockVertexBuffer();
				Vert[m] = new VertexData(v.Length);
				for (int i = 0; i < v.Length; i++)
				{
					Vert[m].SetData(i, v[i], false);
				}
			}
			LoadFlg = true;
			Text = "BMTool - " + Path.GetFileName(fname);
			RefreshVInfo();
			return true;
		}

		// ----- ボーン -----

		private void menuAddBone_Click(object sender, EventArgs e)
		{
			BoneData bd = new BoneData();
			// Being boneCnt, this number is above every existing bone, so AttachBone shifts none
			// and it ends up last.
			bd.num = bone.boneCnt;
			bd.tNode = new TreeNode("ボーン" + bd.num);
			bd.tNode.Tag = bd;
			bd.parent = SelBone ?? bone.root;
			AttachBone(bd);
			GD.Log.AddLog(bd, LogType.BoneAdd);
			treeView1.SelectedNode = bd.tNode;
		}

		private void menuDeleteBone_Click(object sender, EventArgs e)
		{
			BoneData bd = SelBone;
			if (bd == null)
			{
				return;
			}
			GD.Log.AddLog(bd, LogType.BoneDelete);
			RemoveBone(bd);
		}

		// ボーンを下のボーンごと親に付ける（追加、削除の取り消し）。bdより下のボーンの番号を空けてから付ける
		private void AttachBone(BoneData bd)
		{
			List<BoneData> all = Bone.GetList(bone.root, new List<BoneData>());
			List<BoneData> sub = Bone.GetList(bd, new List<BoneData>());
			// Ascending order lets each gap open after the lower ones. Bones 0..4 with subtree
			// {1,3} removed leave 0,2,4 renumbered 0,1,2; reattaching shifts them to 0,2,3 for
			// d=1, then to 0,2,4 for d=3.
			sub.Sort((a, b) => a.num - b.num);
			foreach (BoneData d in sub)
			{
				foreach (BoneData b in all)
				{
					if (b.num >= d.num) b.num++;
				}
			}
			// The subtree is attached only after renumbering, so its own numbers were never
			// shifted by the loop.
			bd.parent.Add(bd);
			Bone.CalcAll(bd);
			(bd.parent == bone.root ? treeView1.Nodes : bd.parent.tNode.Nodes).Add(bd.tNode);
			bone.boneCnt += sub.Count;
			btnCapture.Enabled = true;

			// 外した時に残しておいた頂点の割り当てを戻す（今のモデルにある頂点だけ）
			foreach (BoneData d in sub)
			{
				foreach (VertInfo vi in d.vInfo)
				{
					// Vert may come from a model loaded after the removal, so out-of-range entries
					// are dropped.
					if (vi.mnum < Vert.Length && vi.vnum < Vert[vi.mnum].Count)
					{
						Vert[vi.mnum].VD[vi.vnum].AddBoneData(d, vi.weight);
						// SplitWeight replaces the stored weight with an equal share of the
						// vertex's current bones.
						SplitWeight(Vert[vi.mnum].VD[vi.vnum]);
					}
				}
				d.vInfo.Clear();
			}
			RefreshVInfo();
		}

		// ボーンを下のボーンごと外す（削除、追加の取り消し）。残ったボーンは0～boneCnt-1に番号を振り直す
		private void RemoveBone(BoneData bd)
		{
			List<BoneData> sub = Bone.GetList(bd, new List<BoneData>());
			bd.parent.child.Remove(bd);
			bd.tNode.Remove();
			foreach (BoneData b in Bone.GetList(bone.root, new List<BoneData>()))
			{
				// Each remaining bone drops by the count of removed numbers below it: removing
				// {1,3} from 0..4 turns 2 into 1 and 4 into 2. The removed bones keep their old
				// numbers for AttachBone.
				b.num -= sub.FindAll(d => d.num < b.num).Count;
			}
			bone.boneCnt -= sub.Count;
			btnCapture.Enabled = bone.boneCnt > 0;

			// 頂点からも外す。取り消しで戻せるように、外した割り当てはそのボーンの vInfo に残す
			foreach (VertexData vd in Vert)
			{
				foreach (OneVertexData v in vd.VD)
				{
					foreach (VBoneData vb in v.bone.FindAll(vb => sub.Contains(vb.bd)))
					{
						// The vertex is recorded by mesh position and vertex Index so AttachBone
						// can find it again.
						vb.bd.vInfo.Add(new VertInfo((short)Array.IndexOf(Vert, vd), (int)v.Index, vb.Weight));
					}
					// If any binding was removed, the remaining bones share the weight equally.
					if (v.bone.RemoveAll(vb => sub.Contains(vb.bd)) > 0) SplitWeight(v);
				}
			}
			RefreshVInfo();
		}

		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			foreach (BoneData b in Bone.GetList(bone.root, new List<BoneData>()))
			{
				b.IsSelect = false;
			}
			BoneData bd = (BoneData)e.Node.Tag;
			bd.IsSelect = true;
			if (GD.isBoneCenter)
			{
				// Scaled like the model in Render, so the camera centres on the drawn bone.
				d3d.cam.LookPos = bd.wsPos * GD.ScaleVal;
			}
		}

		// ----- 元に戻す・やり直し -----

		private void menuUndo_Click(object sender, EventArgs e)
		{
			if (GD.Log.CanUndo())
			{
				DoLog(GD.Log.GetUndoLog(), true);
			}
		}

		private void menuRedo_Click(object sender, EventArgs e)
		{
			if (GD.Log.CanRedo())
			{
				DoLog(GD.Log.GetRedoLog(), false);
			}
		}

		// ログの内容に戻す。値のログは置き換えた値を残して、逆向きに使えるようにする
		private void DoLog(LogData log, bool undo)
		{
			if (log is BoneValueLog)
			{
				// Swaps the bone's values with the log's, so the same entry then holds the values
				// needed to go the other way.
				BoneValueLog vl = (BoneValueLog)log;
				BoneData bd = Bone.Search(bone.root, vl.BoneNum);
				Quaternion rot = bd.Rot;
				float len = bd.Length;
				bd.Rot = vl.Rot;
				bd.Length = vl.Len;
				vl.Rot = rot;
				vl.Len = len;
				Bone.CalcAll(bd);
			}
			else if ((log.Type == LogType.BoneAdd) == undo)
			{
				RemoveBone(((BoneLog)log).bd);
			}
			else
			{
				AttachBone(((BoneLog)log).bd);
			}
		}

		// ----- キーフレーム -----

		private void btnCapture_Click(object sender, EventArgs e)
		{
			KeyframeData kd = new KeyframeData(bone.boneCnt);
			for (int i = 0; i < bone.boneCnt; i++)
			{
				// Keyframe slot i is filled by searching for bone number i, which works because
				// the numbers are contiguous.
				BoneData bd = Bone.Search(bone.root, i);
				kd.Rot[i] = bd.Rot;
				kd.Len[i] = bd.Length;
			}
			motion.BoneCnt = bone.boneCnt;
			// The name uses motion.Num, which is then incremented so the next capture gets the
			// next number.
			motion.Add(kd, "cap" + motion.Num);
			motion.Num++;
			ShowKeyList();
		}

		private void btnDelKey_Click(object sender, EventArgs e)
		{
			if (listBox1.SelectedIndex >= 0)
			{
				motion.Delete(listBox1.SelectedIndex);
				ShowKeyList();
			}
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			MoveKey(-1);
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			MoveKey(1);
		}

		// 選択中のキーフレームをd個ずらす
		private void MoveKey(int d)
		{
			int idx = listBox1.SelectedIndex;
			// Stops at either end: index 0 with d = -1, or the last index with d = 1, does
			// nothing.
			if (idx < 0 || idx + d < 0 || idx + d >= motion.Count)
			{
				return;
			}
			motion.Exchange(idx, idx + d);
			ShowKeyList();
			// Reselecting the moved entry raises SelectedIndexChanged, which applies that pose.
			listBox1.SelectedIndex = idx + d;
		}

		private void ShowKeyList()
		{
			listBox1.Items.Clear();
			listBox1.Items.AddRange(motion.mObj.ToArray());
		}

		// 選択したキーフレームのポーズにする
		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBox1.SelectedIndex < 0)
			{
				return;
			}
			KeyframeData kd = motion.keyData[listBox1.SelectedIndex];
			// Min covers keyframes captured with more or fewer bones than the current skeleton.
			for (int i = 0; i < Math.Min(kd.Count, bone.boneCnt); i++)
			{
				BoneData bd = Bone.Search(bone.root, i);
				bd.Rot = kd.Rot[i];
				bd.Length = kd.Len[i];
			}
			// Starts from each top-level bone, because the root itself is never posed.
			foreach (BoneData bd in bone.root.child)
			{
				Bone.CalcAll(bd);
			}
		}

		// ----- モーションファイル -----

		private void menuOpenMotion_Click(object sender, EventArgs e)
		{
			OpenMotionDialog(false);
		}

		private void menuAddMotion_Click(object sender, EventArgs e)
		{
			OpenMotionDialog(true);
		}

		private void OpenMotionDialog(bool isAdd)
		{
			openFileDialog1.Filter = MotionFilter;
			openFileDialog1.FileName = "";
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				OpenMotion(openFileDialog1.FileName, openFileDialog1.FilterIndex == 2, isAdd);
			}
		}

		// モーションファイルを開く。読めなかった時は今のキーフレームのまま
		public bool OpenMotion(string fname, bool bin, bool isAdd)
		{
			// Loads into a new Motion so a failed read leaves the current keyframes in place; when
			// adding, the existing lists are copied in first.
			Motion m = new Motion();
			if (isAdd)
			{
				m.keyData.AddRange(motion.keyData);
				m.mObj.AddRange(motion.mObj);
				m.mList.AddRange(motion.mList);
				m.Num = motion.Num;
			}
			if (!(bin ? m.LoadBin(fname, bone, isAdd) : m.LoadText(fname, bone, isAdd)))
			{
				return false;
			}
			motion = m;
			// Adding keeps the earlier autosave target and format.
			if (!isAdd)
			{
				motionFile = fname;
				motionBin = bin;
			}
			ShowKeyList();
			return true;
		}

		private void menuSaveMotion_Click(object sender, EventArgs e)
		{
			saveFileDialog1.Filter = MotionFilter;
			if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				SaveMotion(saveFileDialog1.FileName, saveFileDialog1.FilterIndex == 2);
			}
		}

		public bool SaveMotion(string fname, bool bin)
		{
			if (!(bin ? motion.SaveBin(fname, bone.root) : motion.SaveText(fname, bone.root)))
			{
				return false;
			}
			motionFile = fname;
			motionBin = bin;
			return true;
		}

		// 自動保存
		private void timer2_Tick(object sender, EventArgs e)
		{
			// The result of the autosave is ignored.
			if (motionFile != null)
			{
				SaveMotion(motionFile, motionBin);
			}
		}

		// ----- 頂点 -----

		// 左クリックで一番近い頂点を選択する（Ctrlを押していれば追加）
		private void panel1_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				SelectVertex(e.X, e.Y, (ModifierKeys & Keys.Control) != 0);
			}
		}

		private void SelectVertex(int x, int y, bool add)
		{
			// Matches Render's world, view and projection, so TransformCoordinate yields
			// normalized device coordinates.
			Matrix m = Matrix.Scaling(GD.ScaleVal, GD.ScaleVal, GD.ScaleVal) * d3d.dev.Transform.View * d3d.dev.Transform.Projection;
			OneVertexData sel = null;
			float min = 5 * 5;	// 5ピクセル以内
			foreach (VertexData vd in Vert)
			{
				foreach (OneVertexData v in vd.VD)
				{
					// Without Ctrl, every vertex is deselected, even when no vertex is hit.
					if (!add) v.IsSelect = false;
					Vector3 p = Vector3.TransformCoordinate(v.V.Position, m);
					// Maps -1..1 to pixels with Y flipped: X = 0 on a 640-wide panel gives 320.
					float dx = (p.X + 1) * panel1.Width / 2 - x, dy = (1 - p.Y) * panel1.Height / 2 - y;
					// Only vertices inside the 0..1 depth range and strictly within 5 pixels
					// count; a closer one replaces the current pick, and on equal distance the
					// first found is kept.
					if (p.Z >= 0 && p.Z <= 1 && dx * dx + dy * dy < min)
					{
						min = dx * dx + dy * dy;
						sel = v;
					}
				}
			}
			if (sel != null)
			{
				sel.IsSelect = true;
			}
			RefreshVInfo();
		}

		// 選択した頂点を選択中のボーンに割り当てる。ウェイトはその頂点のボーンで等分する
		private void menuSetVertex_Click(object sender, EventArgs e)
		{
			BoneData bd = SelBone;
			if (bd == null)
			{
				return;
			}
			foreach (VertexData vd in Vert)
			{
				foreach (OneVertexData v in vd.VD)
				{
					// Vertices already bound to this bone are skipped, so a bone is never added
					// twice.
					if (v.IsSelect && !v.bone.Exists(vb => vb.bd == bd))
					{
						// A vertex that already has two bones gets a third here, and SplitWeight
						// then sets all three to 1/3.
						v.AddBoneData(bd, 1.0f / (v.BoneCnt + 1));
						SplitWeight(v);
					}
				}
			}
			RefreshVInfo();
		}

		private static void SplitWeight(OneVertexData v)
		{
			foreach (VBoneData vb in v.bone)
			{
				vb.Weight = 1.0f / v.BoneCnt;
			}
		}

		private void menuVInfo_Click(object sender, EventArgs e)
		{
			// Acts as a toggle: a new form opens only when none exists or the old one is disposed;
			// otherwise the open form is closed.
			GD.viFormShow = viForm == null || viForm.IsDisposed;
			if (!GD.viFormShow)
			{
				viForm.Close();
				return;
			}
			viForm = new VInfoForm(this);
			if (GD.viChild)
			{
				// In child mode the form is embedded in the main window rather than owned by it.
				viForm.TopLevel = false;
				viForm.Parent = this;
				viForm.Show();
				viForm.BringToFront();
			}
			else
			{
				viForm.Show(this);
			}
		}

		private void RefreshVInfo()
		{
			if (viForm != null && !viForm.IsDisposed)
			{
				// Calls the info form's button handler directly to refresh its contents.
				viForm.button1_Click(null, null);
			}
		}

		// ----- プロパティ -----

		private void menuProp_Click(object sender, EventArgs e)
		{
			PropForm pf = new PropForm();
			if (pf.ShowDialog(this) == DialogResult.OK)
			{
				ApplyProp();
			}
		}

		// プロパティの変更を反映する。3D画面の大きさが変わったらデバイスを作り直す
		private void ApplyProp()
		{
			// The device is rebuilt only when the screen size changed; the Camera object is kept
			// so the view survives.
			if (panel1.Size != new Size(GD.ScreenWidth, GD.ScreenHeight))
			{
				SetScreenSize();
				Camera cam = d3d.cam;
				d3d.Dispose();
				d3d.InitD3D(this);
				d3d.cam = cam;
			}
			// Timer intervals are reapplied after every OK.
			timer1.Interval = (int)(1000 / GD.fps);
			timer2.Interval = GD.AutoSaveTime;
		}

		// 終了時にデバイスを解放する
		private void Form1_FormClosed(object sender, FormClosedEventArgs e)
		{
			d3d.Dispose();
			key.Dispose();
			mouse.Dispose();
		}

		private void menuExit_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
