/*
 * Binds a windowed Direct3D device with a 16-bit depth buffer to the form's panel1 and creates a
 * Camera. CreateDevice tries hardware vertex processing, then software, then the reference device,
 * and returns null if all three fail.
 */
using System;
using System.Drawing.Imaging;

using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace BMTool
{
	public class BaseDirect3D:IDisposable
	{
		public Device dev;
		public Camera cam;
		public Form1 form;

		public virtual bool InitD3D(Form1 frm)
		{
			form = frm;

			// On failure InitD3D returns false before cam is created, so dev and cam stay null.
			if ((dev = CreateDevice(form.panel1.Handle)) == null)
			{
				return false;
			}

			cam = new Camera();

			return true;
		}
		
		private Device CreateDevice(IntPtr p)
		{
			PresentParameters pp = new PresentParameters();
			pp.Windowed = true;
			pp.SwapEffect = SwapEffect.Discard;
			pp.EnableAutoDepthStencil = true;
			pp.AutoDepthStencilFormat = DepthFormat.D16;
			// The back buffer is sized from GD.ScreenWidth and GD.ScreenHeight, not from the
			// panel.
			pp.BackBufferWidth = GD.ScreenWidth;
			pp.BackBufferHeight = GD.ScreenHeight;
			
			try
			{
				return new Device(0, DeviceType.Hardware, p, CreateFlags.HardwareVertexProcessing, pp);
			}
			catch(DirectXException)
			{
				try
				{
					return new Device(0, DeviceType.Hardware, p, CreateFlags.SoftwareVertexProcessing, pp);
				}
				catch(DirectXException)
				{
					try
					{
						return new Device(0, DeviceType.Reference, p, CreateFlags.SoftwareVertexProcessing, pp);
					}
					catch(DirectXException)
					{
						return null;
					}
				}
			}
		}

		public virtual void Dispose()
		{
			// This covers Dispose after a failed InitD3D, where dev is null.
			if(dev != null)
			{
				dev.Dispose();
			}
		}
	}
}
