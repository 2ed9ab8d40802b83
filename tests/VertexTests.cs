/*
 * Checks picking vertices with the mouse, assigning selected vertices to bones, the vertex info
 * window's rows and double-click selection, and the properties dialog's OK and Cancel. Mouse
 * clicks call the panel's OnMouseDown directly, and dialogs are answered through UI.Dialogs with
 * Answer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BMTool.Tests
{
	public class VertexTests
	{
		static void Click(Form1 f, int x, int y)
		{
			UI.Call(f.panel1, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		static bool[] Selected(Form1 f)
		{
			return Array.ConvertAll(f.Vert[0].VD, v => v.IsSelect);
		}

		// 左クリックで近い頂点を選び、Ctrl付きなら足し、何もない所なら外す
		[Fact]
		public void ClickSelectsTheVertexUnderIt()
		{
			using (Form1 f = UI.Open())
			{
				f.LoadModel(UI.Data("quad.x"));
				UI.Frame(f);
				// 既定のカメラでは原点が画面の中央、(1,0,0) はその右 (362,240) に映る
				Click(f, 321, 239);
				Assert.Equal(new[] { true, false, false, false }, Selected(f));
				// The last argument adds to the selection as Ctrl does, so vertex 1 joins vertex
				// 0.
				UI.Call(f, "SelectVertex", 362, 240, true);
				Assert.Equal(new[] { true, true, false, false }, Selected(f));
				// A plain click replaces the selection.
				Click(f, 362, 240);
				Assert.Equal(new[] { false, true, false, false }, Selected(f));
				Click(f, 10, 10);
				Assert.Equal(new bool[4], Selected(f));
			}
		}

		static string[][] Rows(VInfoForm vi)
		{
			string[][] rows = new string[vi.listView1.Items.Count][];
			for (int i = 0; i < rows.Length; i++)
			{
				ListViewItem it = vi.listView1.Items[i];
				rows[i] = new[] { it.Group.Name, it.Text, it.SubItems[1].Text };
			}
			return rows;
		}

		[Fact]
		public void VerticesGivenToBonesShowAsGroupsInVertexInfo()
		{
			using (Form1 f = UI.Open())
			{
				f.LoadModel(UI.Data("cube.mqo"));
				UI.Click(f, "menuAddBone");
				UI.Click(f, "menuAddBone");
				UI.Click(f, "menuAddBone");
				BoneData b0 = Bone.Search(f.bone.root, 0), b1 = Bone.Search(f.bone.root, 1), b2 = Bone.Search(f.bone.root, 2);
				OneVertexData[] v = f.Vert[0].VD;
				UI.Click(f, "menuVInfo");
				VInfoForm vi = UI.Get<VInfoForm>(f, "viForm");
				Assert.True(GD.viFormShow);

				v[0].IsSelect = v[1].IsSelect = true;
				UI.Select(f, b0);
				UI.Click(f, "menuSetVertex");
				// Both vertices share bone 0 with weight 1, so they make one row.
				Assert.Equal(new[] { new[] { "Group0", "ボーン0", "1" } }, Rows(vi));

				v[0].IsSelect = false;
				UI.Select(f, b1);
				// Only v[1] is selected, so it splits 0.5 and 0.5 between bones 0 and 1 and forms
				// Group1, with one row per bone.
				UI.Click(f, "menuSetVertex");
				v[0].IsSelect = true;
				vi.button1_Click(null, null);
				Assert.Equal(new[] { new[] { "Group0", "ボーン0", "1" }, new[] { "Group1", "ボーン0", "0.5" }, new[] { "Group1", "ボーン1", "0.5" } }, Rows(vi));

				// 行をダブルクリックすると同じボーンとウェイトの頂点だけが選ばれる
				vi.listView1.Items[1].Selected = true;
				UI.Call(vi, "listView1_DoubleClick", null, EventArgs.Empty);
				// v[0] has bone 0 alone at weight 1, not 0.5, so it is left out.
				Assert.False(v[0].IsSelect);
				Assert.True(v[1].IsSelect);

				// 3本で等分したウェイト（1/3）の行でも、その頂点が選ばれる
				UI.Select(f, b2);
				UI.Click(f, "menuSetVertex");
				vi.listView1.Items[0].Selected = true;
				UI.Call(vi, "listView1_DoubleClick", null, EventArgs.Empty);
				Assert.True(v[1].IsSelect);

				// ボーンを消すと（下のボーンごと）頂点から外れ、残ったボーンのウェイトが1になる
				UI.Select(f, b1);
				// The bones were added in a chain, so b2 hangs under b1 and goes with it, leaving
				// v[1] only b0.
				UI.Click(f, "menuDeleteBone");
				Assert.Single(v[1].bone);
				Assert.Equal(1f, v[1].bone[0].Weight);

				// 削除を取り消すと頂点の割り当てとウェイトも戻り、やり直すとまた外れる
				UI.Click(f, "menuUndo");
				Assert.Equal(new[] { b0, b1, b2 }, v[1].bone.ConvertAll(vb => vb.bd));
				Assert.Equal(1f / 3, v[1].bone[2].Weight);
				UI.Click(f, "menuRedo");
				Assert.Single(v[1].bone);

				// Clicking the item again closes and disposes the window.
				UI.Click(f, "menuVInfo");
				Assert.False(GD.viFormShow);
				Assert.True(vi.IsDisposed);

				// 子ウィンドウを選んでいれば、次に開く時も主ウィンドウの中に開く
				GD.viChild = true;
				try
				{
					UI.Click(f, "menuVInfo");
					vi = UI.Get<VInfoForm>(f, "viForm");
					Assert.False(vi.TopLevel);
					Assert.Same(f, vi.Parent);
				}
				finally { GD.viChild = false; }
			}
		}

		/// <summary>
		/// Sets frames per second and screen width in the properties dialog d, then presses the
		/// named button.
		/// </summary>
		static void Answer(Form d, int fps, int width, string button)
		{
			UI.Get<NumericUpDown>(d, "numUDfps").Value = fps;
			UI.Get<NumericUpDown>(d, "numUDScreenW").Value = width;
			UI.Get<Button>(d, button).PerformClick();
		}

		[Fact]
		public void PropertiesOkAppliesAndCancelChangesNothing()
		{
			uint fps = GD.fps;
			int width = GD.ScreenWidth;
			try
			{
				using (Form1 f = UI.Open())
				{
					object dev = f.d3d.dev;
					UI.Dialogs(() => UI.Click(f, "menuProp"), d => Answer(d, 10, 800, "btnPropOk"));
					Assert.Equal(10u, GD.fps);
					// 10 fps gives a timer interval of 1000 / 10 = 100 ms.
					Assert.Equal(100, UI.Get<Timer>(f, "timer1").Interval);
					// Only the width changes; the height stays 480.
					Assert.Equal(new Size(800, 480), f.panel1.Size);
					// OK with new settings builds a new device.
					Assert.NotSame(dev, f.d3d.dev);

					dev = f.d3d.dev;
					UI.Dialogs(() => UI.Click(f, "menuProp"), d => Answer(d, 20, 700, "btnPropCancel"));
					Assert.Equal(10u, GD.fps);
					Assert.Equal(100, UI.Get<Timer>(f, "timer1").Interval);
					Assert.Equal(new Size(800, 480), f.panel1.Size);
					Assert.Same(dev, f.d3d.dev);

					// 履歴の件数をいちばん小さくしても、ボーンの追加を取り消せる
					UI.Dialogs(() => UI.Click(f, "menuProp"), d =>
					{
						NumericUpDown log = UI.Get<NumericUpDown>(d, "numUDLogMax");
						log.Value = log.Minimum;
						UI.Get<Button>(d, "btnPropOk").PerformClick();
					});
					UI.Click(f, "menuAddBone");
					UI.Click(f, "menuUndo");
					Assert.Equal(0, f.bone.boneCnt);
				}
			}
			finally
			{
				GD.fps = fps;
				GD.ScreenWidth = width;
			}
		}
	}
}
