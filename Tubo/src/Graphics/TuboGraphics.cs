using Sce.PlayStation.Core.Graphics;

using FentaLin.Graphics;

namespace Tubo.Graphics
{
	/// <summary>
	/// TuboGraphics class.
	/// </summary>
	public class TuboGraphics
	{
		/// <summary>
		/// Logical screen size; every draw call takes top-left based coordinates in this space.
		/// </summary>
		public const int Width = 320;
		public const int Height = 455;
		
		/// <summary>
		/// Half of Width and Height; the draw helpers subtract these to move the origin to the
		/// screen centre and flip y upward.
		/// </summary>
		public const int OffsetX = 160;
		public const int OffsetY = 227;
	
		public int mFontSize;
		
		public DalvitixGraphics mDalvitixGraphics;
		/// <summary>
		/// mDalvitixGraphicsのゲッタです.
		/// </summary>
		/// <value>The dalvitixGraphics.</value>
		public DalvitixGraphics DalvitixGraphics
		{
			get
			{
				return mDalvitixGraphics;
			}
		}
		/// <summary>
		/// コンストラクタです.
		/// </summary>
		public TuboGraphics()
		{
			mDalvitixGraphics = new DalvitixGraphics();
		}
		/// <summary>
		/// 色を設定します.
		/// </summary>
		/// <param name="color">Color.</param>
		public void setColor(uint color)
		{
			mDalvitixGraphics.SetColor(color);
		}
		/// <summary>
		/// 色情報を設定します.
		/// </summary>
		/// <param name="a">The alpha component.</param>
		/// <param name="r">The RED component.</param>
		/// <param name="g">The GREEN component.</param>
		/// <param name="b">The BLUE component.</param>
		public void setColor(int a, int r, int g, int b)
		{
			mDalvitixGraphics.SetColor(a, r, g, b);
		}
		/// <summary>
		/// 透過度を設定します.
		/// </summary>
		/// <param name="alpha">The Alpha component.(0-255).</param>
		public void setAlpha(int alpha)
		{
			mDalvitixGraphics.SetColorA(alpha);
		}
		/// <summary>
		/// フォントのサイズを設定します.
		/// </summary>
		/// <param name="size">Font Size.</param>
		public void setFontSize(int size)
		{
			mFontSize = size;
		}
		/// <summary>
		/// 文字列を描画します.
		/// </summary>
		/// <param name="str">描画する文字列.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void drawString(string str, int x, int y)
		{
			x -= OffsetX;
			y = OffsetY-y;
			// Text is rendered at twice the font size and drawn at half size, so it stays sharp at
			// the requested size.
			DalvitixImage mi = DalvitixImage.CreateTextImage(str, new DalvitixFont(mFontSize*2), mDalvitixGraphics.ImageColor);
			// Shifting y by mFontSize moves the text down by the font size, so the y passed in is
			// roughly the baseline rather than the top.
			mDalvitixGraphics.DrawImage(mi, x, y+mFontSize, mi.Width/2, mi.Height/2, 0, 0, mi.Width, mi.Height, 0, DalvitixInversion.NONE, DalvitixAnchor.LT);
		}
		/// <summary>
		/// 画像を描画します.
		/// </summary>
		/// <param name="image">image.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void drawBitmap(DalvitixImage image, int x, int y)
		{
			x -= OffsetX;
			y = OffsetY-y;
			mDalvitixGraphics.DrawImage(image, x, y, DalvitixAnchor.LT);
		}
		/// <summary>
		/// 画像の一部分を描画します.
		/// </summary>
		/// <param name="image">image.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="sx">The x coordinate on image.</param>
		/// <param name="sy">The y coordinate on image.</param>
		/// <param name="w">The width.</param>
		/// <param name="h">The height.</param>
		public void drawClipBitmap(DalvitixImage image, int x, int y, int sx, int sy, int w, int h)
		{
			x -= OffsetX;
			y = OffsetY-y;
			// Destination size equals the clip size, so the region is drawn unscaled.
			mDalvitixGraphics.DrawImage(image, x, y, w, h, sx, sy, w, h, 0, DalvitixInversion.NONE, DalvitixAnchor.LT);
		}
		/// <summary>
		/// 画像を中央に描画します.
		/// </summary>
		/// <param name="image">image.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void drawBitmapCenter(DalvitixImage image, int x, int y)
		{
			x -= OffsetX;
			y = OffsetY-y;
			// HV anchors the image centre at the point instead of its top-left corner.
			mDalvitixGraphics.DrawImage(image, x, y, DalvitixAnchor.HV);
		}
		/// <summary>
		/// 拡大画像を中央に描画します.
		/// </summary>
		/// <param name="image">image.</param>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="scale">Scale.</param>
		public void drawScaledBitmap(DalvitixImage image, int x, int y, float scale)
		{
			x -= OffsetX;
			y = OffsetY-y;
			// Destination size is the image size times scale around the centre; 0.5 on a 64-pixel
			// image draws 32 pixels.
			mDalvitixGraphics.DrawImage(image, x, y, image.Width*scale, image.Height*scale, 0, 0, image.Width, image.Height, 0, DalvitixInversion.NONE, DalvitixAnchor.HV);
		}
		/// <summary>
		/// 長方形を描画します.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="w">The width.</param>
		/// <param name="h">The height.</param>
		public void fillRect(int x, int y, int w, int h)
		{
			x -= OffsetX;
			y = OffsetY-y;
			// LT anchor makes x,y the top-left corner, matching drawBitmap.
			mDalvitixGraphics.DrawPolygon(x, y, w, h, 0, DalvitixAnchor.LT);
		}
	}
}
