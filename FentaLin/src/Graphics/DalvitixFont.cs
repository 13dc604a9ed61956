/*
 * Wraps a regular system font of a given size, exposing its metrics and text width, and exposing
 * the underlying Font inside the assembly for text rendering.
 */
using System;
using Sce.PlayStation.Core.Imaging;

namespace FentaLin.Graphics
{
	public class DalvitixFont : IDisposable
	{
		private Font mFont;
		internal Font Font { get { return this.mFont; } }

		public int Size { get { return this.mFont.Size; } }
		public int Height { get { return this.mFont.Metrics.Height; } }
		public int Ascent { get { return this.mFont.Metrics.Ascent; } }
		public int Descent { get { return this.mFont.Metrics.Descent; } }

		public DalvitixFont(int size)
		{
			this.mFont = new Font(FontAlias.System, size, FontStyle.Regular);
		}

		public void Dispose()
		{
			this.mFont.Dispose();
			// Nulled after disposal, so any later member access throws.
			this.mFont = null;
		}

		public int GetWidth(string text)
		{
			// Measures the whole string.
			return this.mFont.GetTextWidth(text, 0, text.Length);
		}
	}
}
