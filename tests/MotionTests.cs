/*
 * Builds a three-bone pose history with Captured, then checks capture, keyframe reordering, text
 * and binary save and open, appending, refusal of files for another bone count, and auto-save.
 * Keyframes live in motion.keyData and show by name in listBox1, and motion lists in motion.mList
 * point at keyframes by those names. OpenMotion's third argument appends to what is open instead
 * of replacing it.
 */
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX;
using Xunit;

namespace BMTool.Tests
{
	public class MotionTests
	{
		static string Temp(string name)
		{
			string dir = Path.Combine(Path.GetTempPath(), "bmtool-motion");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, name);
		}

		// 3本のボーンを作り、1本目を回して伸ばしたポーズと、3本目も回したポーズをキャプチャする
		static Form1 Captured()
		{
			Form1 f = UI.Open();
			Assert.False(UI.Get<Button>(f, "btnCapture").Enabled);
			// Each new bone stays selected, so the three form one chain and a.child[0].child[0]
			// below is its end.
			for (int i = 0; i < 3; i++) UI.Click(f, "menuAddBone");
			BoneData a = f.bone.root.child[0];
			UI.Select(f, a);
			UI.Press(f, Keys.W, 3);
			UI.Press(f, Keys.D1, 2);
			UI.Click(f, "btnCapture");
			UI.Select(f, a.child[0].child[0]);
			UI.Press(f, Keys.E, 1);
			UI.Click(f, "btnCapture");
			return f;
		}

		static object[] Names(Form1 f)
		{
			ListBox lb = UI.Get<ListBox>(f, "listBox1");
			object[] items = new object[lb.Items.Count];
			lb.Items.CopyTo(items, 0);
			return items;
		}

		static void AssertSameKeys(KeyframeData x, KeyframeData y, int digits)
		{
			Assert.Equal(x.Count, y.Count);
			for (int i = 0; i < x.Count; i++)
			{
				Assert.Equal(x.Len[i], y.Len[i], digits);
				Assert.Equal(x.Rot[i].X, y.Rot[i].X, digits);
				Assert.Equal(x.Rot[i].Y, y.Rot[i].Y, digits);
				Assert.Equal(x.Rot[i].Z, y.Rot[i].Z, digits);
				Assert.Equal(x.Rot[i].W, y.Rot[i].W, digits);
			}
		}

		[Fact]
		public void CaptureTakesEachBonesRotAndLength()
		{
			using (Form1 f = Captured())
			{
				Assert.Equal(new object[] { "cap0", "cap1" }, Names(f));
				Assert.Equal(3, f.motion.BoneCnt);
				KeyframeData k0 = f.motion.keyData[0], k1 = f.motion.keyData[1];
				BoneData a = f.bone.root.child[0];
				Assert.Equal(a.Rot, k0.Rot[0]);
				Assert.Equal(a.Length, k0.Len[0]);
				// The end bone was still unturned when cap0 was taken.
				Assert.Equal(Quaternion.Identity, k0.Rot[2]);
				Assert.NotEqual(Quaternion.Identity, k1.Rot[2]);

				// キーフレームを選ぶとそのポーズになる
				UI.Get<ListBox>(f, "listBox1").SelectedIndex = 0;
				Assert.Equal(Quaternion.Identity, Bone.Search(f.bone.root, 2).Rot);
			}
		}

		[Fact]
		public void KeyframesAreDeletedAndMovedUpAndDown()
		{
			using (Form1 f = Captured())
			{
				UI.Click(f, "btnCapture");
				ListBox lb = UI.Get<ListBox>(f, "listBox1");
				lb.SelectedIndex = 0;
				UI.Click(f, "btnUp");
				// Up on the top row changes nothing; down moves cap0 to the second row, and the
				// selection goes with it.
				UI.Click(f, "btnDown");
				Assert.Equal(new object[] { "cap1", "cap0", "cap2" }, Names(f));
				Assert.Equal(1, lb.SelectedIndex);
				UI.Click(f, "btnDown");
				// The second down finds cap0 on the last row and leaves it there.
				UI.Click(f, "btnDown");
				Assert.Equal(new object[] { "cap1", "cap2", "cap0" }, Names(f));
				UI.Click(f, "btnDelKey");
				Assert.Equal(new object[] { "cap1", "cap2" }, Names(f));
				Assert.Equal(2, f.motion.Count);
			}
		}

		// 書かれていないボーンの値は初期値になる。モーションリストの番号は追加した分ずれる
		[Fact]
		public void TextFileFillsMissingValuesAndKeepsItsMotionList()
		{
			string file = Temp("list.txt");
			File.WriteAllText(file, "BMOTTXT\nBoneCnt:3\nDataCnt:1\n#0\n Len1:2.00000;\n End\nListCnt:1\nName:walk\nCount:1\n Time:10\n 0\n");
			using (Form1 f = Captured())
			{
				Assert.True(f.OpenMotion(file, false, false));
				KeyframeData k = f.motion.keyData[0];
				// Only Len1 is written, so bones 0 and 2 get length 1, and bone 1's rotation is
				// the identity.
				Assert.Equal(new[] { 1f, 2f, 1f }, k.Len);
				Assert.Equal(Quaternion.Identity, k.Rot[1]);
				// Appending puts the file's keyframe after the open one as cap1, so walk's entry
				// for keyframe 0 now names cap1.
				Assert.True(f.OpenMotion(file, false, true));
				Assert.Equal("walk", f.motion.mList[1].mName);
				Assert.Equal(10, f.motion.mList[1].Time[0]);
				Assert.Equal("cap1", f.motion.mList[1].cObj[0]);

				// キーフレームを入れ替えてからバイナリで保存しても、モーションは同じキーフレームを指す
				UI.Get<ListBox>(f, "listBox1").SelectedIndex = 1;
				UI.Click(f, "btnUp");
				Assert.True(f.SaveMotion(Temp("list.bin"), true));
				Assert.True(f.OpenMotion(Temp("list.bin"), true, false));
				// Reopening names keyframes by position again: the old cap0, now second, comes
				// back as cap1, and the first walk still names it.
				Assert.Equal(new object[] { "cap1", "cap0" }, f.motion.mList.ConvertAll(md => md.cObj[0]));
				Assert.True(f.OpenMotion(file, false, false));
				Assert.Single(f.motion.mList);
			}
		}

		/// <summary>
		/// Text keeps five decimals, so it is compared to 4 digits, and binary to 7.
		/// </summary>
		[Theory]
		[InlineData(false, "m.txt", 4)]
		[InlineData(true, "m.bin", 7)]
		public void SavedMotionOpensWithTheSameKeyframes(bool bin, string name, int digits)
		{
			using (Form1 f = Captured())
			{
				Motion saved = f.motion;
				Assert.True(f.SaveMotion(Temp(name), bin));
				Assert.Equal(bin ? "BMOTBIN" : "BMOTTXT", File.ReadAllText(Temp(name)).Substring(0, 7));
				// A third capture that opening without appending must discard.
				UI.Click(f, "btnCapture");
				Assert.True(f.OpenMotion(Temp(name), bin, false));
				Assert.Equal(new object[] { "cap0", "cap1" }, Names(f));
				AssertSameKeys(saved.keyData[0], f.motion.keyData[0], digits);
				AssertSameKeys(saved.keyData[1], f.motion.keyData[1], digits);

				// 追加で開くと後ろに足され、番号が続く
				Assert.True(f.OpenMotion(Temp(name), bin, true));
				Assert.Equal(new object[] { "cap0", "cap1", "cap2", "cap3" }, Names(f));
				AssertSameKeys(saved.keyData[1], f.motion.keyData[3], digits);
			}
		}

		// ボーン数の違うモーションファイルは断られ、キーフレームはそのまま
		[Fact]
		public void FileForAnotherBoneCountIsRefused()
		{
			using (Form1 f = Captured())
			{
				f.SaveMotion(Temp("three.bin"), true);
				// Now there are four bones against a file saved for three.
				UI.Click(f, "menuAddBone");
				Motion before = f.motion;
				Assert.Equal(new[] { "現在のボーンに対するモーションファイルではありません" },
					UI.Dialogs(() => Assert.False(f.OpenMotion(Temp("three.bin"), true, false))));
				Assert.Same(before, f.motion);
				Assert.Equal(2, UI.Get<ListBox>(f, "listBox1").Items.Count);
			}
		}

		[Fact]
		public void MotionIsSavedAgainAfterAutoSaveTime()
		{
			int time = GD.AutoSaveTime;
			GD.AutoSaveTime = 100;
			try
			{
				using (Form1 f = Captured())
				{
					string file = Temp("auto.txt");
					// This save chooses the file that is written again.
					f.SaveMotion(file, false);
					UI.Click(f, "btnCapture");
					// The message loop must run for the auto-save timer to fire; DataCnt:3 shows
					// that the third capture reached the file.
					UI.Wait(400);
					Assert.Contains("DataCnt:3", File.ReadAllText(file));
				}
			}
			finally { GD.AutoSaveTime = time; }
		}
	}
}
