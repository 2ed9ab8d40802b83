/*
 * Runs the assembly's entry point, which returns once the form closes. From the first Idle event
 * it checks that Main made GD.Log, the device and the panel size, then closes the form.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BMTool.Tests
{
	public class StartTests
	{
		// プログラムの起動で Form1、panel1 上の Direct3D デバイス、GD.Log がつながる
		[Fact]
		public void MainOpensForm1WithDeviceAndLog()
		{
			GD.Log = null;
			Form1 seen = null;
			EventHandler idle = null;
			idle = (s, e) =>
			{
				Application.Idle -= idle;
				seen = Application.OpenForms.OfType<Form1>().Last();
				Assert.NotNull(GD.Log);
				Assert.NotNull(seen.d3d.dev);
				Assert.Same(seen, seen.d3d.form);
				Assert.Equal(new System.Drawing.Size(GD.ScreenWidth, GD.ScreenHeight), seen.panel1.ClientSize);
				seen.Close();
			};
			Application.Idle += idle;
			typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
			Assert.NotNull(seen);
			Assert.True(seen.IsDisposed);
		}
	}
}
