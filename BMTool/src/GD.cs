/*
 * Holds settings and shared resources for the whole program as static fields: edit step sizes, key
 * bindings, colours, the positions and visibility of two forms, the screen size, the buffers for
 * bone geometry, the autosave interval and the frame rate. Any code can read or change them, so a
 * change here takes effect everywhere at once.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;

namespace BMTool
{
	public class GD
	{
		/// <summary>
		/// 角度変更の底
		/// </summary>
		public static float RotPow = 0.5f;
		/// <summary>
		/// 長さ変更の底
		/// </summary>
		public static float LenPow = 0.05f;
		/// <summary>
		/// ０：キーボード
		/// </summary>
		public static bool UseKey = true;
		/// <summary>
		/// These are the default colours for the background, the wireframe, the points and the
		/// bones, with a separate colour for each selected item.
		/// </summary>
		public static System.Drawing.Color BackColor = System.Drawing.Color.FromArgb(32, 32, 32);
		public static System.Drawing.Color WFColor = System.Drawing.Color.LimeGreen;
		public static System.Drawing.Color PtColor = System.Drawing.Color.Cyan;
		public static System.Drawing.Color PtSelColor = System.Drawing.Color.Red;
		public static System.Drawing.Color BoneColor = System.Drawing.Color.White;
		public static System.Drawing.Color BoneSelColor = System.Drawing.Color.Yellow;
		/// <summary>
		/// ログをとるなら実体をセットする
		/// </summary>
		public static LogBuf Log = null;

		/// <summary>
		/// Default bindings: D/A for X, W/S for Y, E/Q for Z, 1/2 for length and R for reset.
		/// </summary>
		public static Key xPlus = Key.D;
		public static Key xMin = Key.A;
		public static Key yPlus = Key.W;
		public static Key yMin = Key.S;
		public static Key zPlus = Key.E;
		public static Key zMin = Key.Q;

		public static Key lenPlus = Key.D1;
		public static Key lenMin = Key.D2;

		public static Key Reset = Key.R;

		/// <summary>
		/// These hold whether the ve and vi forms are shown, where they sit, and whether they open
		/// as child windows.
		/// </summary>
		public static bool veFormShow = false;
		public static bool viFormShow = false;
		public static System.Drawing.Point veFormPos = new System.Drawing.Point(0, 0);
		public static System.Drawing.Point viFormPos = new System.Drawing.Point(0, 0);
		public static bool veChild = false;
		public static bool viChild = false;

		public static int ScreenWidth = 640;
		public static int ScreenHeight = 480;

		/// <summary>
		/// The buffers start as null, so code that draws bones needs them assigned first.
		/// </summary>
		public static VertexBuffer vBoneBox = null;
		public static IndexBuffer iBoneBox = null;
		public static VertexBuffer vBoneObj = null;
		public static IndexBuffer iBoneObj = null;
		public static IndexBuffer iBoneObj2 = null;

		public static float ScaleVal = 1.0f;

		public static int AutoSaveTime = 60000;

		public static uint fps = 30;

		public static bool isBoneCenter = false;
	}
}
