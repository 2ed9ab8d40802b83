/*
 * Keeps an orbit camera around LookPos: the Dist, rotX and rotY setters clamp or wrap their
 * values, SetPosition turns them into CamPos, and SetCamera pushes the result to the device.
 * SetCamera recomputes CamPos on every call, so a value written straight to CamPos is replaced.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace BMTool
{
	public class Camera
	{
		public Vector3 CamPos;
		public Vector3 LookPos;
		public Vector3 HeadVec;

		private float d, rx, ry;

		/// <summary>
		/// Keeps the distance in (0.01, 250], and 250 matches the far clip plane set in SetCamera.
		/// </summary>
		public float Dist { get { return d; } set { if (value <= 0) d = 0.01f; else if (value > 250) d = 250; else d = value; } }
		/// <summary>
		/// Pitch stays just inside ±90 degrees so the view direction never lines up with HeadVec
		/// (0,1,0), which would leave LookAtLH without a usable up axis.
		/// </summary>
		public float rotX { get { return rx; } set { if (value >= 90) rx = 90 - 0.0001f; else if (value <= -90) rx = -90 + 0.0001f; else rx = value; } }
		/// <summary>
		/// Wraps by only one turn: 370 becomes 10, but 800 becomes 440, and exactly 360 stays 360.
		/// </summary>
		public float rotY { get { return ry; } set { if (value > 360) ry = value - 360; else if (value < 0) ry = value + 360; else ry = value; } }

		public Camera()
		{
			LookPos = new Vector3(0, 0, 0);
			HeadVec = new Vector3(0, 1, 0);
			rx = 45;
			ry = 0;
			Dist = 10;
			CamPos = new Vector3(0, 0, -Dist);
		}

		public void SetPosition()
		{
			Matrix m = Matrix.Translation(0, 0, -Dist);
			Matrix m2 = Matrix.RotationX(Geometry.DegreeToRadian(rotX));
			Matrix m3 = Matrix.RotationY(Geometry.DegreeToRadian(rotY));
			// The origin is pushed back to (0,0,-Dist), then pitched about X, then yawed about Y.
			// With rotX 0 and rotY 0 this gives (0,0,-Dist), and the result is then offset by
			// LookPos.
			CamPos = Vector3.TransformCoordinate(new Vector3(0, 0, 0), m * m2 * m3);
			CamPos += LookPos;
		}

		public void SetCamera(Device dev, System.Drawing.Size sz)
		{
			this.SetPosition();
			Vector3 dir = LookPos - CamPos;
			dir.Normalize();
			// Light 0 is aimed along the view direction, so the model is lit from the camera.
			dev.Lights[0].Direction = dir;
			dev.Lights[0].Update();
			dev.Transform.View = Matrix.LookAtLH(CamPos, LookPos, HeadVec);
			dev.Transform.Projection = Matrix.PerspectiveFovLH(Geometry.DegreeToRadian(60), (float)sz.Width / sz.Height, 0.01f, 250f);
		}
	}
}
