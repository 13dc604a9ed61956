/*
 * Base drawing API over the shared GraphicsContext. It holds a current color and a 2D transform
 * (translation, Z rotation, uniform scale) that subclasses apply when drawing polygons and images.
 * It also holds a viewport matrix that maps normalized coordinates to pixels. Setting any
 * transform property rebuilds mMatrix at once, while the viewport is read only at construction.
 * Color setters mask each channel to 8 bits. The convenience DrawImage and DrawString reduce to
 * the full DrawImage.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using FentaLin.Util;

namespace FentaLin.Graphics
{
	public abstract class AbstractDalvitixGraphics : IDisposable
	{
		protected GraphicsContext mGraphicsContext;
		public GraphicsContext GraphicsContext { get { return this.mGraphicsContext; } }
		public int Width { get { return this.mGraphicsContext.Screen.Width; } }
		public int Height { get { return this.mGraphicsContext.Screen.Height; } }

		protected ImageColor mImageColor;
		public ImageColor ImageColor { get { return this.mImageColor; } }
		/// <summary>
		/// Scales each channel from 0–255 to 0–1; for example, alpha 0x20 = 32 gives 0.125.
		/// </summary>
		public Vector4 VectorColor { get { return new Vector4(this.mImageColor.R / 255.0f, this.mImageColor.G / 255.0f, this.mImageColor.B / 255.0f, this.mImageColor.A / 255.0f); } }

		protected float mTranslationX, mTranslationY, mRotationZ, mScale;
		protected Matrix4 mMatrix, mViewport;

		public float TranslationX { get { return this.mTranslationX; } set { this.mTranslationX = value; UpdateMatrix(); } }
		public float TranslationY { get { return this.mTranslationY; } set { this.mTranslationY = value; UpdateMatrix(); } }
		public float RotationZ { get { return this.mRotationZ; } set { this.mRotationZ = value; UpdateMatrix(); } }
		public float Scale { get { return this.mScale; } set { this.mScale = value; UpdateMatrix(); } }

		public AbstractDalvitixGraphics()
		{
			// Each instance borrows the shared context; Dispose only drops this reference.
			this.mGraphicsContext = DalvitixGraphicsContext.Instance.GraphicsContext;

			// Defaults are opaque white, no rotation, scale 1 and translation 0.
			SetColor(0xFFFFFFFF);
			this.mRotationZ = 0.0f;
			this.mScale = 1.0f;

			UpdateViewport();
			UpdateMatrix();
		}

		public virtual void Dispose()
		{
			this.mGraphicsContext = null;
		}

		public abstract void Clear();
		public abstract void Render();

		public abstract void DrawPolygon(float x, float y, float w, float h, float r, DalvitixAnchor anchor);

		public virtual void DrawImage(DalvitixImage image, float x, float y, DalvitixAnchor anchor)
		{
			// Draws the whole image at its own size, unrotated and uninverted.
			DrawImage(image, x, y, image.Width, image.Height, 0.0f, 0.0f, image.Width, image.Height, 0.0f, DalvitixInversion.NONE, anchor);
		}
		public abstract void DrawImage(DalvitixImage image, float dx, float dy, float dw, float dh, float sx, float sy, float sw, float sh, float r, DalvitixInversion inversion, DalvitixAnchor anchor);

		public abstract Vector2 WorldToNormalized(Vector3 xyz);
		public abstract Vector3 NormalizedToWorld(Vector2 xy);

		[Obsolete("CreateTextImage is overhead")]
		public void DrawString(string str, int fontSize, float x, float y)
		{
			// Builds a font and a text texture on every call and disposes both afterwards, drawing
			// in the current color with the top-left anchor.
			DalvitixFont font = new DalvitixFont(fontSize);
			DalvitixImage image = DalvitixImage.CreateTextImage(str, font, this.mImageColor);

			DrawImage(image, x, y, image.Width, image.Height, 0.0f, 0.0f, image.Width, image.Height, 0.0f, DalvitixInversion.NONE, DalvitixAnchor.LT);

			image.Dispose();
			font.Dispose();
		}

		public void SetColor(int a, int rgb)
		{
			// Alpha comes from a, and RGB is packed as 0xRRGGBB, so 0x336699 gives R 0x33, G 0x66,
			// B 0x99. Masking wraps out-of-range values: 256 becomes 0 and -1 becomes 255.
			this.mImageColor.A = a & 0xFF;
			this.mImageColor.R = (rgb >> 16) & 0xFF;
			this.mImageColor.G = (rgb >> 8) & 0xFF;
			this.mImageColor.B = rgb & 0xFF;
		}

		/// <summary>
		/// Leaves alpha unchanged.
		/// </summary>
		public void SetColor(int r, int g, int b)
		{
			this.mImageColor.R = r & 0xFF;
			this.mImageColor.G = g & 0xFF;
			this.mImageColor.B = b & 0xFF;
		}

		public void SetColor(int a, int r, int g, int b)
		{
			this.mImageColor.A = a & 0xFF;
			this.mImageColor.R = r & 0xFF;
			this.mImageColor.G = g & 0xFF;
			this.mImageColor.B = b & 0xFF;
		}

		public void SetColor(uint argb)
		{
			// Packed as 0xAARRGGBB, so 0x20FFFFFF gives alpha 32 with white RGB.
			this.mImageColor.A = (int)((argb >> 24) & 0xFF);
			this.mImageColor.R = (int)((argb >> 16) & 0xFF);
			this.mImageColor.G = (int)((argb >> 8) & 0xFF);
			this.mImageColor.B = (int)(argb & 0xFF);
		}

		public void SetColorA(int a)
		{
			this.mImageColor.A = a & 0xFF;
		}

		public void SetColorR(int r)
		{
			this.mImageColor.R = r & 0xFF;
		}

		public void SetColorG(int g)
		{
			this.mImageColor.G = g & 0xFF;
		}

		public void SetColorB(int b)
		{
			this.mImageColor.B = b & 0xFF;
		}

		protected static Vector4 Mul(Vector4 v, Matrix4 m)
		{
			Vector4 ret = Vector4.Zero;
			// Treats v as a row vector multiplied by m, so each output component is v dotted with
			// one column of m.
			ret.X = v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + v.W * m.M41;
			ret.Y = v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + v.W * m.M42;
			ret.Z = v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + v.W * m.M43;
			ret.W = v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + v.W * m.M44;
			return ret;
		}

		private void UpdateMatrix()
		{
			// The factor order is fixed here; reordering the factors changes the resulting
			// transform.
			this.mMatrix = Matrix4.Translation(this.mTranslationX, this.mTranslationY, 0.0f)
			 * Matrix4.RotationZ(this.mRotationZ)
			 * Matrix4.Scale(this.mScale, this.mScale, 1.0f);
		}

		private void UpdateViewport()
		{
			ImageRect screen = this.mGraphicsContext.GetViewport();
			this.mViewport = Matrix4.Identity;
			// Maps normalized ±1 to ±half the viewport size around the viewport origin. Width / 2
			// is integer division, so 960 gives 480 and an odd 545 gives 272.
			this.mViewport.M11 = screen.Width / 2;
			this.mViewport.M22 = screen.Height / 2;
			this.mViewport.M41 = screen.X;
			this.mViewport.M42 = screen.Y;
		}
	}
}
