/*
 * Sorts device tilt from the accelerometer into one of four screen orientations. It also turns an
 * orientation into a Z angle that is reached by the shortest turn from the current angle.
 * GetRotate reads the motion data, and GetRotationZ uses Get to find each orientation's target
 * angle.
 */
using System;
using Sce.PlayStation.Core.Input;
using FentaLin.Util;

namespace FentaLin.Device
{
	public enum Rotate {
		NONE = -1,
		BASIC = 0,
		VFLIP = 1,
		RIGHT = 2,
		LEFT = 3
	}
	
	public class DalvitixMotion
	{
		public static Rotate GetRotate(MotionData motionData)
		{
			// 加速度センサーを正規化する
			double x = Math.Max(-1.0f, Math.Min(1.0f, motionData.Acceleration.X));
			double y = Math.Max(-1.0f, Math.Min(1.0f, motionData.Acceleration.Y));
			double z = Math.Max(-1.0f, Math.Min(1.0f, motionData.Acceleration.Z));
			// ラジアンを度に変換
			x = Math.Asin(x) * 180.0 / Math.PI;
			y = Math.Asin(y) * 180.0 / Math.PI;
			z = Math.Asin(z) * 180.0 / Math.PI;
			
			// A tilt of at least 45° on y, with x under 45°, picks the upright pair; e.g.
			// acceleration (0, -1, 0) gives y = -90°, so BASIC.
			if (45.0f <= Math.Abs(y) && Math.Abs(x) < 45.0f)
			{
				if (0.0f < y)
				{
					return Rotate.VFLIP;
				}
				return Rotate.BASIC;
			}
			if (45.0 <= Math.Abs(x) && Math.Abs(y) < 45.0f)
			{
				if (0.0f < x)
				{
					return Rotate.LEFT;
				}
				return Rotate.RIGHT;
			}
			
			return Rotate.NONE;
		}
		
		public static float GetRotationZ(float now, Rotate rotate)
		{
			float n;
			
			// -F ~ 0 ~ F
			n = DalvitixMotion.Get(rotate) - now % (2.0f * (float)Math.PI);
			if (n < -(float)Math.PI)
			{
				n += (float)(2.0 * Math.PI);
			}
			while ((float)Math.PI < n)
			{
				n -= (float)(2.0 * Math.PI);
			}
			
			return now + n;
		}
		
		private static float Get(Rotate rotate)
		{
			switch (rotate)
			{
			case Rotate.BASIC:
				return 0.0f;
			case Rotate.VFLIP:
				return (float)Math.PI;
			case Rotate.RIGHT:
				return (float)((3.0 / 2.0) * Math.PI);
			case Rotate.LEFT:
				return (float)(Math.PI / 2.0);
			}
			// Rotate.NONE
			return 0.0f;
		}
	}
}
