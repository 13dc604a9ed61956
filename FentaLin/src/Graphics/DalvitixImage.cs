/*
 * Owns a Texture2D built from a file, from a solid color or from rendered text, each without
 * mipmaps and with linear filtering. The two generated kinds draw into a temporary Image, upload
 * its pixels, then dispose it. Width and Height come from the texture, and Dispose releases it.
 */
using System;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace FentaLin.Graphics
{
	public class DalvitixImage : IDisposable
	{
		private Texture2D mTexture;
		internal Texture2D Texture { get { return this.mTexture; } }

		public int Width { get { return this.mTexture.Width; } }
		public int Height { get { return this.mTexture.Height; } }

		public static DalvitixImage CreateImage(string fileName)
		{
			if (!File.Exists(fileName)) { throw new FileNotFoundException("File not found.", fileName); }

			DalvitixImage image = new DalvitixImage();

			image.mTexture = new Texture2D(fileName, false);
			image.mTexture.SetFilter(TextureFilterMode.Linear);

			return image;
		}

		public static DalvitixImage CreateImage(int w, int h, int a, int r, int g, int b)
		{
			// ImageColor takes r, g, b, a in that order, while this method takes alpha first.
			Image tImage = new Image(ImageMode.Rgba, new ImageSize(w, h), new ImageColor(r, g, b, a));

			DalvitixImage image = new DalvitixImage();

			image.mTexture = new Texture2D(w, h, false, PixelFormat.Rgba);
			image.mTexture.SetFilter(TextureFilterMode.Linear);
			image.mTexture.SetPixels(0, tImage.ToBuffer(), 0, 0, w, h);

			tImage.Dispose();

			return image;
		}

		public static DalvitixImage CreateTextImage(string text, DalvitixFont font, ImageColor color)
		{
			int w = font.GetWidth(text), h = font.Height;
			// Width is capped at 2048 pixels, so longer text is clipped on the right.
			w = Math.Min(w, 2048);

			// The transparent background means only the glyphs show; the height is the font's line
			// height.
			Image tImage = new Image(ImageMode.Rgba, new ImageSize(w, h), new ImageColor(0, 0, 0, 0));
			tImage.DrawText(text, color, font.Font, new ImagePosition(0, 0));

			DalvitixImage image = new DalvitixImage();

			image.mTexture = new Texture2D(w, h, false, PixelFormat.Rgba);
			image.mTexture.SetFilter(TextureFilterMode.Linear);
			image.mTexture.SetPixels(0, tImage.ToBuffer(), 0, 0, w, h);

			tImage.Dispose();

			return image;
		}

		public void Dispose()
		{
			this.mTexture.Dispose();
			this.mTexture = null;
		}
	}
}
