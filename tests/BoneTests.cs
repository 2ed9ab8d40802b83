/*
 * Exercises bone editing and the camera through the main form: it clicks menu items, selects tree
 * nodes, feeds key and wheel messages and calls the panel's mouse handlers, then checks bones,
 * history and camera state. Each test builds its own form with UI.Open, and most start from
 * MakeBones, whose a, b, c layout the later assertions index into. RotPow and isBoneCenter are
 * static settings, so the tests that change them put them back in finally blocks.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Xunit;

namespace BMTool.Tests
{
	public class BoneTests
	{
		// ボーンを3本作る: a の下に b（鎖）、a の下に c（枝）
		static BoneData[] MakeBones(Form1 f)
		{
			UI.Click(f, "menuAddBone");
			BoneData a = f.bone.root.child[0];
			// A new bone stays selected, so this add hangs under a; reselecting a before the third
			// add makes it a's second child instead of a grandchild.
			UI.Click(f, "menuAddBone");
			UI.Select(f, a);
			UI.Click(f, "menuAddBone");
			return new[] { a, a.child[0], a.child[1] };
		}

		[Fact]
		public void AddHangsNewBoneUnderSelectedOne()
		{
			using (Form1 f = UI.Open())
			{
				BoneData[] b = MakeBones(f);
				Assert.Equal(3, f.bone.boneCnt);
				Assert.Equal(new[] { 0, 1, 2 }, new[] { b[0].num, b[1].num, b[2].num });
				Assert.Equal("ボーン2", b[2].tNode.Text);
				Assert.Same(b[0].tNode, b[2].tNode.Parent);
				Assert.Same(b[2], Bone.Search(f.bone.root, 2));
				Assert.True(b[2].IsSelect);
				Assert.False(b[0].IsSelect);
				// a の終点から b が始まる
				Assert.Equal(new Vector3(0, 1, 0), b[1].wsPos);
				// b starts at a's end, (0,1,0), and reaches one unit higher.
				Assert.Equal(new Vector3(0, 2, 0), b[1].wePos);
				Assert.Equal(3, GD.Log.LogList.Count);
			}
		}

		// 親を回すと子の終点が動く。押している間は回り続け、1回の押下が1回の取り消しになる
		[Fact]
		public void KeysTurnSelectedBoneAndItsChildren()
		{
			float rotPow = GD.RotPow;
			// At 45 degrees per frame, two held frames make an exact quarter turn.
			GD.RotPow = 45;
			try
			{
				using (Form1 f = UI.Open())
				{
					BoneData[] b = MakeBones(f);
					UI.Select(f, b[0]);
					UI.Press(f, Keys.D, 2);
					// X軸まわりに90度: (0,2,0) は (0,0,2) へ
					Assert.Equal(0, b[1].wePos.Y, 4);
					Assert.Equal(2, b[1].wePos.Z, 4);
					Assert.Equal(0, b[2].wePos.Y, 4);
					// Three adds plus a single entry for the whole two-frame press.
					Assert.Equal(4, GD.Log.LogList.Count);

					UI.Press(f, Keys.D1, 1);
					Assert.Equal(1 + GD.LenPow, b[0].Length, 4);

					UI.Press(f, Keys.R, 1);
					Assert.Equal(Quaternion.Identity, b[0].Rot);
					Assert.Equal(new Vector3(0, 2, 0), b[1].wePos);

					// The first undo reverts the R reset and the second reverts the lengthening,
					// which leaves the quarter turn in place.
					UI.Click(f, "menuUndo");
					UI.Click(f, "menuUndo");
					Assert.Equal(1, b[0].Length);
					Assert.Equal(2, b[1].wePos.Z, 4);
					UI.Click(f, "menuUndo");
					Assert.Equal(Quaternion.Identity, b[0].Rot);
					UI.Click(f, "menuRedo");
					Assert.Equal(2, b[1].wePos.Z, 4);
				}
			}
			finally { GD.RotPow = rotPow; }
		}

		// 削除すると下のボーンごと消え、残りは番号を詰める。取り消しで元の番号・位置に戻る
		[Fact]
		public void DeleteRenumbersAndUndoRedoPutsItBack()
		{
			using (Form1 f = UI.Open())
			{
				BoneData[] b = MakeBones(f);
				UI.Select(f, b[1]);
				UI.Click(f, "menuDeleteBone");
				// b had no children, so only it goes, and c, formerly 2, becomes 1.
				Assert.Equal(2, f.bone.boneCnt);
				Assert.Equal(1, b[2].num);
				Assert.Single(b[0].child);
				Assert.Null(b[1].tNode.TreeView);

				UI.Select(f, b[0]);
				UI.Click(f, "menuDeleteBone");
				// Deleting a takes c with it, and with no bones left capture is disabled.
				Assert.Equal(0, f.bone.boneCnt);
				Assert.False(UI.Get<Button>(f, "btnCapture").Enabled);

				UI.Click(f, "menuUndo");
				UI.Click(f, "menuUndo");
				Assert.Equal(3, f.bone.boneCnt);
				Assert.Equal(new[] { 0, 1, 2 }, new[] { b[0].num, b[1].num, b[2].num });
				Assert.Same(b[0], b[1].parent);
				Assert.Same(b[0].tNode, b[1].tNode.Parent);

				UI.Click(f, "menuUndo");	// c の追加を取り消す
				Assert.Equal(2, f.bone.boneCnt);
				Assert.Null(Bone.Search(f.bone.root, 2));
				// Redoing the add and then the delete of b brings c back as number 1.
				UI.Click(f, "menuRedo");
				UI.Click(f, "menuRedo");
				Assert.Same(b[2], Bone.Search(f.bone.root, 1));
				Assert.Equal(2, f.bone.boneCnt);
			}
		}

		// 履歴は MaxCnt 件まで。取り消したあとに操作するとやり直しは消える
		[Fact]
		public void UndoKeepsAtMostMaxCntStepsAndNewStepDropsRedo()
		{
			using (Form1 f = UI.Open())
			{
				GD.Log.MaxCnt = 2;
				MakeBones(f);
				UI.Click(f, "menuUndo");
				UI.Click(f, "menuUndo");
				UI.Click(f, "menuUndo");
				// Only two entries are kept, so the first add has no history, the third undo
				// changes nothing and one bone stays.
				Assert.Equal(1, f.bone.boneCnt);
				UI.Click(f, "menuRedo");
				UI.Select(f, f.bone.root.child[0]);
				// The second bone hangs under the first, so deleting the first leaves none, and
				// this new step clears the one redo that was left.
				UI.Click(f, "menuDeleteBone");
				UI.Click(f, "menuRedo");
				Assert.Equal(0, f.bone.boneCnt);
				Assert.False(GD.Log.CanRedo());
			}
		}

		// 右ボタンを押して動かすとカメラが回り、ホイールで近づく。ボーンを中心にする設定ならそのボーンを見る
		[Fact]
		public void MouseTurnsAndZoomsCameraAndBoneCanBeItsCenter()
		{
			using (Form1 f = UI.Open())
			{
				Camera cam = f.d3d.cam;
				UI.Call(f.panel1, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 100, 100, 0));
				UI.Call(f.panel1, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 100, 100, 0));
				UI.Call(f.panel1, "OnMouseMove", new MouseEventArgs(MouseButtons.Right, 0, 120, 90, 0));
				IMessageFilter dev = UI.Get<MyLib.DInput.MouseControl>(f, "mouse").mouseDev;
				// 0x20A is WM_MOUSEWHEEL; 240 in the high word of wParam is two notches of 120.
				Message wheel = Message.Create(f.panel1.Handle, 0x20A, (IntPtr)(240 << 16), IntPtr.Zero);
				dev.PreFilterMessage(ref wheel);
				UI.Frame(f);
				Assert.Equal(10, cam.rotY);
				Assert.Equal(40, cam.rotX);
				Assert.Equal(8, cam.Dist);
				UI.Call(f.panel1, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 120, 90, 0));
				UI.Call(f.panel1, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 200, 200, 0));
				UI.Frame(f);
				Assert.Equal(10, cam.rotY);

				GD.isBoneCenter = true;
				try
				{
					MakeBones(f);
					UI.Select(f, f.bone.root.child[0].child[0]);
					// The camera looks at b's start point.
					Assert.Equal(new Vector3(0, 1, 0), cam.LookPos);
				}
				finally { GD.isBoneCenter = false; }
			}
		}
	}
}
