/*
 * Debug framework that draws diagnostics over the game. It lays a translucent white wash over the
 * screen. A top-left line shows resolution, color, depth and multisample formats, language and
 * version. A bottom-left Performance readout is refreshed about twice a second. The text of the
 * last caught exception is drawn below the info line. Performance timing is fed from UpdateBegin,
 * RenderBegin and RenderEnd.
 */
using System;
using Sce.PlayStation.Core.Environment;
using FentaLin.Graphics;
using FentaLin.Util;

namespace FentaLin
{
	public class DalvitixFrameworkDebug : DalvitixFramework
	{
		private Performance mPerformance;
		private DalvitixImage mInfImage, mFpsImage;
		private bool mDisplay;
		private string mVersion;
		private string mError;

		/// <summary>
		/// Private, so instances come only from CreateInstance, which stores the new object as the
		/// framework Instance.
		/// </summary>
		private DalvitixFrameworkDebug(string version)
		{
			this.mDisplay = true;
			this.mVersion = version;
		}

		public static void CreateInstance()
		{
			// The version part of the info line is then empty.
			mInstance = new DalvitixFrameworkDebug("");
		}

		public static void CreateInstance(string version)
		{
			mInstance = new DalvitixFrameworkDebug(version);
		}

		protected override void Initialize()
		{
			this.mPerformance = new Performance();

			string info = DalvitixGraphicsContext.Width
			 + " x " + DalvitixGraphicsContext.Height
			 + " / " + DalvitixGraphicsContext.Instance.GraphicsContext.Screen.ColorFormat.ToString()
			 + " / " + DalvitixGraphicsContext.Instance.GraphicsContext.Screen.DepthFormat.ToString()
			 + " / " + DalvitixGraphicsContext.Instance.GraphicsContext.Screen.MultiSampleMode.ToString()
			 + " / " + SystemParameters.Language
			 + " / " + this.mVersion;
			// Built once in Initialize, so later changes to resolution or language are not
			// reflected.
			this.mInfImage = DalvitixImage.CreateTextImage(info, new DalvitixFont(24), new Sce.PlayStation.Core.Imaging.ImageColor(255, 64, 64, 255));

			this.mFpsImage = DalvitixImage.CreateTextImage(this.mPerformance.ToString(), new DalvitixFont(24), new Sce.PlayStation.Core.Imaging.ImageColor(255, 64, 64, 255));
		}

		protected override void UpdateBegin()
		{
			this.mPerformance.BeginUpdate();
		}

		protected override void UpdateEnd()
		{
			
		}

		protected override void RenderBegin()
		{
			this.mPerformance.BeginRender();

			// Drawn before the screens render, with alpha 0x20, as a full-screen-sized rectangle;
			// the HV anchor centers it on 0,0.
			if (this.mDisplay)
			{
				AbstractDalvitixGraphics graphics = new DalvitixGraphics();
				graphics.SetColor(0x20FFFFFF);
				graphics.DrawPolygon(0.0f, 0.0f, DalvitixGraphicsContext.Width, DalvitixGraphicsContext.Height, 0.0f, DalvitixAnchor.HV);
				graphics.Dispose();
			}
		}

		protected override void RenderEnd()
		{
			// Finish returns true when each half-second window closes, so the text texture is
			// rebuilt then rather than every frame.
			if (this.mPerformance.Finish())
			{
				this.mFpsImage = DalvitixImage.CreateTextImage(this.mPerformance.ToString(), new DalvitixFont(24), new Sce.PlayStation.Core.Imaging.ImageColor(255, 64, 64, 255));
			}

			if (this.mDisplay)
			{
				AbstractDalvitixGraphics graphics = new DalvitixGraphics();
				graphics.SetColor(0xFFFFFFFF);

				// The origin is at screen center with y pointing up: the left edge is -Width/2 and
				// the top is +Height/2. LT therefore pins the info line to the top-left, and LB
				// pins the fps line to the bottom-left.
				graphics.DrawImage(this.mInfImage, -graphics.Width / 2, +graphics.Height / 2, DalvitixAnchor.LT);
				graphics.DrawImage(this.mFpsImage, -graphics.Width / 2, -graphics.Height / 2, DalvitixAnchor.LB);

				if (this.mError != null)
				{
					// Each line of the stored exception is drawn in gray shifted one pixel right
					// and down, then in white on top, giving a shadow. Line i sits at top - 24 -
					// 20i, starting just below the 24-pixel info line.
					string[] split = this.mError.Split(new char[] { '\n' });
					for (int i = 0; i < split.Length; ++i)
					{
						graphics.SetColor(0xFF444444);
						graphics.DrawString(split[i], 20, -graphics.Width / 2 + 1, +graphics.Height / 2 - 24 - 20 * i - 1);
						graphics.SetColor(0xFFFFFFFF);
						graphics.DrawString(split[i], 20, -graphics.Width / 2, +graphics.Height / 2 - 24 - 20 * i);
					}
				}

				graphics.Dispose();
			}
		}

		protected override void Error(Exception e)
		{
			// Keeps only the latest exception; nothing in this class clears it, so it stays on
			// screen once set.
			this.mError = e.ToString();
		}
	}
}
