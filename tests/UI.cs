/*
 * Reaches Form1's private fields and handlers by reflection, so tests can click, press keys, run
 * frames and answer dialogs without a user. Tests run one at a time because they share the static
 * GD settings and the open-forms list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MyLib.DInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BMTool.Tests
{
	// テスト用の操作: 画面の部品を名前で取り出す、押す、キーを送る、1フレーム進める、開いたダイアログに答える
	static class UI
	{
		/// <summary>
		/// NonPublic lets Get and Call reach designer fields and event handlers.
		/// </summary>
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		// プログラムと同じく Direct3D を渡して主ウィンドウを作り、表示する
		public static Form1 Open()
		{
			Form1 f = new Form1(new Direct3D());
			f.Show();
			return f;
		}

		public static string Data(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
		}

		// cube.mqo の文字列を置き換えた .mqo を作る（置き換え前と後を交互に並べる）
		public static string CubeWith(string name, params string[] swap)
		{
			string file = Path.Combine(Path.GetTempPath(), "bmtool-cube", name);
			string text = File.ReadAllText(Data("cube.mqo"));
			// swap holds old, new pairs; an odd count throws on the missing partner.
			for (int i = 0; i < swap.Length; i += 2) text = text.Replace(swap[i], swap[i + 1]);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text);
			return file;
		}

		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, Any).GetValue(o);
		}

		public static void Call(object o, string method, params object[] args)
		{
			o.GetType().GetMethod(method, Any).Invoke(o, args);
		}

		// メニュー項目またはボタンを押す
		public static void Click(Form f, string name)
		{
			object c = Get<object>(f, name);
			// Any other control type fails the Button cast.
			if (c is ToolStripItem) ((ToolStripItem)c).PerformClick();
			else ((Button)c).PerformClick();
		}

		// キーを押したまま frames フレーム進めて離す（キーのメッセージを入力装置に渡す）
		public static void Press(Form1 f, Keys k, int frames)
		{
			IMessageFilter dev = Get<KeyControl>(f, "key").keyDev;
			// 0x100 and 0x101 are WM_KEYDOWN and WM_KEYUP, handed straight to the key device's
			// filter rather than to the window.
			Message m = Message.Create(f.Handle, 0x100, (IntPtr)k, IntPtr.Zero);
			dev.PreFilterMessage(ref m);
			for (int i = 0; i < frames; i++) Frame(f);
			m.Msg = 0x101;
			dev.PreFilterMessage(ref m);
			// One more frame so the device sees the release.
			Frame(f);
		}

		public static void Frame(Form1 f)
		{
			// Calls the tick handler directly, so a frame runs whatever the timer is doing.
			Call(f, "timer1_Tick", null, EventArgs.Empty);
		}

		public static void Select(Form1 f, BoneData bd)
		{
			Get<TreeView>(f, "treeView1").SelectedNode = bd.tNode;
		}

		// act の間に開いたモーダルダイアログに answer で答える。メッセージボックスは閉じてその文を返す
		public static List<string> Dialogs(Action act, Action<Form> answer = null)
		{
			List<string> msgs = new List<string>();
			// A Forms timer ticks on this thread inside the modal loop that act is blocked in,
			// which is where the dialogs get answered.
			Timer t = new Timer { Interval = 50 };
			t.Tick += (s, e) =>
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (!f.Modal || !f.Visible) continue;
					// Forms with a msgbox_text field count as message boxes.
					FieldInfo text = f.GetType().GetField("msgbox_text", Any);
					if (text != null) msgs.Add((string)text.GetValue(f));
					if (text == null && answer != null) answer(f);
					else f.Close();
				}
			};
			t.Start();
			try { act(); }
			finally { t.Dispose(); }
			return msgs;
		}

		// メッセージループを回しながら待つ
		public static void Wait(int ms)
		{
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; )
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}
	}
}
