// Managed DirectX 1.1 の代替（スタブ）: Microsoft.DirectX.Direct3D のデバイスと描画まわり。
// 描画器は作り直さない: デバイスは呼び出しを受け付けて何も描かないが、設定された値（変換行列、ライト、
// マテリアル、バッファの中身など）は保持するので、読み戻すコードはそのまま動く。
// テクスチャの読み込み（System.Drawing）と角度変換は実際に行う。
using System;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
	public class Direct3DXException : DirectXException
	{
		public Direct3DXException(string msg) : base(msg) { }
	}

	public enum DeviceType { Hardware = 1, Reference = 2 }
	[Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
	public enum SwapEffect { Discard = 1 }
	public enum DepthFormat { D16 = 80 }
	[Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
	public enum PrimitiveType { PointList = 1, LineList = 2, TriangleFan = 6 }
	public enum TransformType { World = 256 }
	public enum LightType { Directional = 3 }
	public enum FillMode { WireFrame = 2, Solid = 3 }
	[Flags] public enum VertexFormats { Position = 0x2, Normal = 0x10, Texture1 = 0x100 }
	[Flags] public enum MeshFlags { SystemMemory = 0x110, Managed = 0x220 }
	[Flags] public enum LockFlags { None = 0, ReadOnly = 0x10 }
	[Flags] public enum Usage { WriteOnly = 8 }
	public enum Pool { Managed = 1 }

	public static class Geometry
	{
		public static float DegreeToRadian(float d) { return d * (float)Math.PI / 180; }
		public static float RadianToDegree(float r) { return r * 180 / (float)Math.PI; }
	}

	public struct ColorValue
	{
		public float Red, Green, Blue, Alpha;

		public ColorValue(float r, float g, float b, float a) { Red = r; Green = g; Blue = b; Alpha = a; }
		public ColorValue(float r, float g, float b) : this(r, g, b, 1) { }

		internal static ColorValue FromColor(Color c) { return new ColorValue(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f); }
	}

	public struct Material
	{
		public ColorValue DiffuseColor, AmbientColor, SpecularColor, EmissiveColor;
		public float SpecularSharpness;

		public Color Diffuse { set { DiffuseColor = ColorValue.FromColor(value); } }
		public Color Emissive { set { EmissiveColor = ColorValue.FromColor(value); } }
	}

	public class PresentParameters
	{
		public bool Windowed, EnableAutoDepthStencil;
		public SwapEffect SwapEffect;
		public DepthFormat AutoDepthStencilFormat;
		public int BackBufferWidth, BackBufferHeight;
	}

	public class Light
	{
		public LightType Type;
		public Color Diffuse;
		public Vector3 Direction;
		public bool Enabled;

		/// <summary>
		/// Update does nothing in this stub. In Managed DirectX, it hands the light's current
		/// settings to the device.
		/// </summary>
		public void Update() { }
	}

	public class Transforms
	{
		public Matrix World = Matrix.Identity, View = Matrix.Identity, Projection = Matrix.Identity;
	}

	public class RenderStates
	{
		public FillMode FillMode = FillMode.Solid;
	}

	public class Texture : IDisposable
	{
		private Bitmap image;

		internal Texture(Bitmap bmp) { image = bmp; }

		public void Dispose() { image.Dispose(); }
	}

	public static class TextureLoader
	{
		// 画像ファイルを読み込む。読めない時は Direct3DXException
		public static Texture FromFile(Device dev, string fname)
		{
			try
			{
				return new Texture(new Bitmap(fname.Replace('\\', System.IO.Path.DirectorySeparatorChar)));
			}
			catch (Exception e)
			{
				throw new Direct3DXException(fname + ": " + e.Message);
			}
		}
	}

	public static class CustomVertex
	{
		public struct PositionOnly
		{
			public float X, Y, Z;

			public const VertexFormats Format = VertexFormats.Position;

			public PositionOnly(float x, float y, float z) { X = x; Y = y; Z = z; }
		}

		public struct PositionNormalTextured
		{
			public float X, Y, Z, Nx, Ny, Nz, Tu, Tv;

			public const VertexFormats Format = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1;

			public Vector3 Position
			{
				get { return new Vector3(X, Y, Z); }
				set { X = value.X; Y = value.Y; Z = value.Z; }
			}

			public Vector3 Normal
			{
				get { return new Vector3(Nx, Ny, Nz); }
				set { Nx = value.X; Ny = value.Y; Nz = value.Z; }
			}
		}
	}

	// 頂点バッファ・インデックスバッファ: 渡されたデータを保持する
	public class VertexBuffer
	{
		internal object data;

		public VertexBuffer(Type type, int cnt, Device dev, Usage usage, VertexFormats format, Pool pool) { }

		/// <summary>
		/// This stub keeps a reference to the given object and ignores the offset and flags.
		/// Direct3D instead copies the data into the buffer, starting at the offset.
		/// </summary>
		public void SetData(object data, int ofs, LockFlags flags) { this.data = data; }
	}

	public class IndexBuffer
	{
		internal object data;

		public IndexBuffer(Type type, int cnt, Device dev, Usage usage, Pool pool) { }

		/// <summary>
		/// As in VertexBuffer.SetData, the object itself is kept and the offset and flags are
		/// ignored.
		/// </summary>
		public void SetData(object data, int ofs, LockFlags flags) { this.data = data; }
	}

	// デバイス: 描画はしない。設定された状態を保持する
	public class Device : IDisposable
	{
		public Transforms Transform = new Transforms();
		public RenderStates RenderState = new RenderStates();
		public Light[] Lights = { new Light() };
		public Material Material;
		public VertexFormats VertexFormat;
		public IndexBuffer Indices;

		public Device(int adapter, DeviceType type, IntPtr wnd, CreateFlags flags, PresentParameters pp) { }

		/// <summary>
		/// The type argument is ignored in this stub, and every matrix goes into Transform.World.
		/// Direct3D instead sets the transform that the type names.
		/// </summary>
		public void SetTransform(TransformType type, Matrix m) { Transform.World = m; }
		public void SetTexture(int stage, Texture tex) { }
		public void SetStreamSource(int stream, VertexBuffer vb, int ofs) { }
		public void Clear(ClearFlags flags, Color color, float z, int stencil) { }
		public void BeginScene() { }
		public void EndScene() { }
		public void Present() { }
		public void DrawUserPrimitives(PrimitiveType type, int cnt, object data) { }
		public void DrawIndexedPrimitives(PrimitiveType type, int baseVertex, int minIndex, int numVertices, int startIndex, int primCount) { }
		public void Dispose() { }
	}
}
