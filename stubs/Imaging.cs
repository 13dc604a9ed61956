// Stand-in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Imaging.
// An Image keeps a w*h RGBA buffer filled with its colour; DrawText records the text, no glyphs are drawn.
using System;
using System.Runtime.CompilerServices;

namespace Sce.PlayStation.Core.Imaging
{
	/// <summary>
	/// Imitates the imaging types with font metrics and text widths computed from the size alone;
	/// ToBuffer files the drawn text under the returned buffer in a weak table, so TextOf can later
	/// recover, from that same array, what was drawn.
	/// </summary>
	public enum ImageMode { Rgba }
	public enum FontAlias { System }
	public enum FontStyle { Regular }

	public struct ImageColor
	{
		public int R, G, B, A;
		public ImageColor(int r, int g, int b, int a) { R = r; G = g; B = b; A = a; }
	}

	public struct ImageSize
	{
		public int Width, Height;
		public ImageSize(int width, int height) { Width = width; Height = height; }
	}

	public struct ImagePosition
	{
		public int X, Y;
		public ImagePosition(int x, int y) { X = x; Y = y; }
	}

	public struct ImageRect
	{
		public int X, Y, Width, Height;
		public ImageRect(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
	}

	public struct FontMetrics
	{
		public int Height, Ascent, Descent;
	}

	public class Font : IDisposable
	{
		public int Size { get; private set; }
		public FontMetrics Metrics { get; private set; }

		public Font(FontAlias alias, int size, FontStyle style)
		{
			Size = size;
			Metrics = new FontMetrics() { Ascent = size - size / 5, Descent = size / 5, Height = size };
		}

		/// <summary>Half the size a character; a wide character counts double.</summary>
		public int GetTextWidth(string text, int offset, int length)
		{
			int units = 0;
			for (int i = offset; i < offset + length; i++) { units += (0x1100 <= text[i]) ? 2 : 1; }
			return units * Size / 2;
		}

		public void Dispose() { }
	}

	public class Image : IDisposable
	{
		private static ConditionalWeakTable<byte[], string> sTexts = new ConditionalWeakTable<byte[], string>();

		private byte[] mBuffer;
		private string mText;

		public Image(ImageMode mode, ImageSize size, ImageColor color)
		{
			mBuffer = new byte[size.Width * size.Height * 4];
			for (int i = 0; i < mBuffer.Length; i += 4)
			{
				mBuffer[i] = (byte)color.R;
				mBuffer[i + 1] = (byte)color.G;
				mBuffer[i + 2] = (byte)color.B;
				mBuffer[i + 3] = (byte)color.A;
			}
		}

		public void DrawText(string text, ImageColor color, Font font, ImagePosition position)
		{
			mText = (mText == null) ? text : mText + " " + text;
		}

		public byte[] ToBuffer()
		{
			if (mText != null) { sTexts.AddOrUpdate(mBuffer, mText); }
			return mBuffer;
		}

		/// <summary>The text drawn into the image whose buffer this is, or null.</summary>
		internal static string TextOf(byte[] buffer)
		{
			string text;
			return sTexts.TryGetValue(buffer, out text) ? text : null;
		}

		public void Dispose() { }
	}
}
