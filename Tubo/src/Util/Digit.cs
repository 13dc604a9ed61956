/*
 * Draws a non-negative integer using a strip of digit glyphs 0 to 9 placed side by side from
 * (mSrcX, mSrcY), each mWidth wide. Set describes the strip and a field of mDigitMax slots; Draw
 * anchors that field and then paints digits from the least significant one, moving leftward. Mode
 * decides where a shorter number sits inside the field, and ZERO pads it with leading zeros up to
 * mDigitMax.
 */
using FentaLin.Graphics;

namespace Tubo.Util
{
	public class Digit
	{
		public enum Mode
		{
			LEFT,
			CENTER,
			RIGHT,
			ZERO,
		}
		
		private DalvitixImage mImage;
		private int     mSrcX;
		private int     mSrcY;
		private int     mWidth;
		private int     mHeight;
		private int     mSpace;
		private int     mDigitMax;
		private Mode mMode;
 
		public Digit()
		{
		}
 
		public void Set(DalvitixImage image, int x, int y, int w, int h, int s, int d, Mode m)
		{
			mImage    = image;
			mSrcX     = x;
			mSrcY     = y;
			mWidth    = w;
			mHeight   = h;
			mSpace    = s;
			mDigitMax = d;
			mMode     = m;
		}
 
		public void Set(DalvitixImage image, int w, int h, int s, int d, Mode m)
		{
			this.Set(image, 0, 0, w, h, s, d, m);
		}
 
		public void Draw(Tubo.Graphics.TuboGraphics g, int n, int x, int y, DalvitixAnchor a)
		{
			if ((null == mImage)                         ||
			    (0 == mWidth)                            ||
			    (0 == mHeight)                           ||
			    (0 == mDigitMax))
			{
				return;
			}
 
			// A negative n gives a length of 0, so nothing is drawn.
			int digit = ToLength(n);
			if (0 == digit)
			{
				return;
			}
 
			/**
			 * anchor handling
			 */
			int maxWidth  = (mWidth * mDigitMax) + (mSpace * (mDigitMax - 1));
			int maxHeight = mHeight;
 
			x = (int) FentaLin.Graphics.DalvitixAnchor.ToAnchorX(x, maxWidth, a);
			y = (int) FentaLin.Graphics.DalvitixAnchor.ToAnchorX(y, maxHeight, a);
 
			/**
			 * adjustment for the position
			 */
			if (Mode.LEFT == mMode || Mode.CENTER == mMode)
			{
				int viewWidth = (mWidth * digit) + (mSpace * (digit - 1));
 
				/* adjust left side */
				if (Mode.LEFT == mMode)
				{
					x = x + viewWidth;
				}
 
				/* horizontal center */
				if (Mode.CENTER == mMode)
				{
					x = x + viewWidth + ((maxWidth - viewWidth) / 2);
				}
			}
			else
			{	// Add right side
				x = x + maxWidth;
			}
 
			// Once n reaches 0, iNum stays 0, so ZERO mode draws the remaining slots as zeros.
			int len = (Mode.ZERO == mMode) ? mDigitMax : digit;
			for (int i = 0;  i < len;  i++)
			{
				int iNum = 0;
 
				if (0 < n)
				{
					iNum = n % 10;
					n    = n / 10;
				}
 
				// The digit value picks its glyph: a digit of 7 starts at mSrcX + 7 * mWidth.
				g.drawClipBitmap(
				    mImage,
				    x - mWidth, 
				    y,
				    mSrcX + (mWidth * iNum),
				    mSrcY,
				    mWidth,
				    mHeight);
 
				x = x - (mWidth + mSpace);
			}
		}
 
		/// <summary>
		/// Counts decimal digits, and 0 counts as one: 305 gives 3. Any negative value returns 0.
		/// </summary>
		public static int ToLength(int n)
		{
			int l = 0;
			if (0 <= n)
			{
				l++;
			}
 
			while (0 < (n / 10))
			{
				n = n / 10;
				l++;
			}
 
			return l;
		}
 
		public int ToWidth(int n)
		{
			/* Get Number of digit */
			int digit = ToLength(n);
			if (0 == digit)
			{
				return 0;
			}
 
			return (Mode.ZERO == mMode)
			    ? (mWidth * mDigitMax) + (mSpace * (mDigitMax - 1)) 
			    : (mWidth * digit) + (mSpace * (digit - 1));
		}
	}
}
