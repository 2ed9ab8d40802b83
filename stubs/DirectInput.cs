// Managed DirectX 1.1 の代替（スタブ）: Microsoft.DirectX.DirectInput のキーボードとマウス。
// 入力装置は作り直さない: SetCooperativeLevel に渡されたウィンドウのマウスのイベントと、
// アプリケーションに届くキー・ホイールのメッセージから状態を作る。
// KeyboardState[key] はそのキーが押されている間 true、MouseState の X, Y, Z は前回読んでからの移動量とホイール量、
// GetMouseButtons() は押されているボタン（0:左 1:右 2:中）。
using System;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
	// 値は System.Windows.Forms.Keys と同じにしてある
	public enum Key
	{
		/// <summary>
		/// These are Windows virtual-key codes. DirectInput's Key values are keyboard scan codes,
		/// and its A is not 65.
		/// </summary>
		Space = 32,
		D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
		A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	[Flags] public enum CooperativeLevelFlags { Foreground = 1, NonExclusive = 2 }

	public static class SystemGuid
	{
		public static readonly Guid Keyboard = new Guid(1, 0, 0, new byte[8]);
		public static readonly Guid Mouse = new Guid(2, 0, 0, new byte[8]);
	}

	public class KeyboardState
	{
		private bool[] keys;

		internal KeyboardState(bool[] keys) { this.keys = keys; }

		public bool this[Key k] { get { return keys[(int)k]; } }
	}

	public struct MouseState
	{
		public int X, Y, Z;
		internal byte[] buttons;

		public byte[] GetMouseButtons() { return buttons; }
	}

	public class Device : IDisposable, IMessageFilter
	{
		private bool[] keys = new bool[256];
		private MouseState mouse = new MouseState { buttons = new byte[8] };
		private int lastX, lastY;
		private bool inside;

		/// <summary>
		/// The type GUID is ignored, so one Device reports both keyboard and mouse state.
		/// DirectInput creates a device of the requested kind.
		/// </summary>
		public Device(Guid type) { }

		public void SetCooperativeLevel(IntPtr wnd, CooperativeLevelFlags flags)
		{
			Control c = Control.FromHandle(wnd);
			c.MouseMove += (s, e) =>
			{
				if (inside) { mouse.X += e.X - lastX; mouse.Y += e.Y - lastY; }
				lastX = e.X; lastY = e.Y; inside = true;
			};
			c.MouseLeave += (s, e) => inside = false;
			c.MouseDown += (s, e) => SetButton(e.Button, 0x80);
			c.MouseUp += (s, e) => SetButton(e.Button, 0);
			Application.AddMessageFilter(this);
		}

		// キーとホイールは、メニューなどアプリケーションのどの部品に送られたものも拾う
		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg == 0x100 || m.Msg == 0x104) keys[(int)m.WParam & 0xff] = true;	// WM_KEYDOWN, WM_SYSKEYDOWN
			if (m.Msg == 0x101 || m.Msg == 0x105) keys[(int)m.WParam & 0xff] = false;	// WM_KEYUP, WM_SYSKEYUP
			if (m.Msg == 0x20A) mouse.Z += (short)((long)m.WParam >> 16);	// WM_MOUSEWHEEL
			return false;
		}

		private void SetButton(MouseButtons b, byte v)
		{
			mouse.buttons[b == MouseButtons.Left ? 0 : b == MouseButtons.Right ? 1 : 2] = v;
		}

		public void Acquire() { }

		public KeyboardState GetCurrentKeyboardState() { return new KeyboardState((bool[])keys.Clone()); }

		// 前回読んでからの移動量を返してゼロに戻す
		public MouseState CurrentMouseState
		{
			get
			{
				MouseState s = mouse;
				s.buttons = (byte[])mouse.buttons.Clone();
				mouse.X = mouse.Y = mouse.Z = 0;
				return s;
			}
		}

		public void Dispose() { Application.RemoveMessageFilter(this); }
	}
}
