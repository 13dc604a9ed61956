/*
 * Draws solid-colored and textured rectangles, rotated about a local origin, in a y-up
 * orthographic space centered on the screen, and converts points between that space and the
 * viewport. Each draw builds four corner positions from the anchor and fills a reusable vertex
 * buffer. It then folds projection, view, the inherited mMatrix, translation and rotation into one
 * matrix for uniform 0 and draws at once. The two conversion methods run that same matrix chain
 * forward and backward.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace FentaLin.Graphics
{
	/// <summary>
	/// Draws each quad as a 4-vertex triangle fan through shaders shared by DalvitixGraphicsContext.
	/// </summary>
	public class DalvitixGraphics : AbstractDalvitixGraphics
	{
		/// <summary>
		/// Both shader programs belong to DalvitixGraphicsContext, so
		/// DalvitixGraphicsContext.Initialize must have run before construction.
		/// </summary>
		private ShaderProgram mPolygon;
		private ShaderProgram mSprite;
		private Vector3 mCamera;
		private Matrix4 mProjectionMatrix;
		private Matrix4 mViewMatrix;
		private VertexBuffer mPolygonVertexBuffer;
		private VertexBuffer mImageVertexBuffer;

		public DalvitixGraphics()
		{
			mPolygon = DalvitixGraphicsContext.Instance.PolygonShaderProgram;
			mSprite = DalvitixGraphicsContext.Instance.SpriteShaderProgram;
			// These four-vertex buffers are reused on every call: position plus color for
			// polygons, and position, texture coordinate and color for images.
			mPolygonVertexBuffer = new VertexBuffer(4, VertexFormat.Float3, VertexFormat.Float4);
			mImageVertexBuffer = new VertexBuffer(4, VertexFormat.Float3, VertexFormat.Float2, VertexFormat.Float4);
			
			// The camera sits at z = 1, looking at the origin with y up; the projection maps x
			// from -Width/2 to Width/2 and y from -Height/2 to Height/2, so world (0, 0) is the
			// screen center.
			mCamera = new Vector3(0.0f, 0.0f, 1.0f);
			
			// 正射影行列
			mProjectionMatrix = Matrix4.Ortho(-Width / 2, Width / 2, -Height / 2, Height / 2, -100.0f, 100.0f);
			
			// ビュー行列
			mViewMatrix = Matrix4.LookAt(mCamera, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 1.0f, 0.0f));
		}

		/// <summary>
		/// Shaders are not disposed here because they are shared through DalvitixGraphicsContext;
		/// only the buffers owned by this instance are freed.
		/// </summary>
		public override void Dispose ()
		{
			mImageVertexBuffer.Dispose();
			mPolygonVertexBuffer.Dispose();
			base.Dispose();
		}

		public override void Clear ()
		{
			mGraphicsContext.Clear();
		}

		public override void Render ()
		{
		}

		public override void DrawPolygon (float x, float y, float w, float h, float r, DalvitixAnchor anchor)
		{
			// アンカー位置
			float x1 = DalvitixAnchor.ToAnchorX(0.0f, w, anchor);
			// The corners are built in a local frame whose origin is the rotation pivot and is
			// placed at (x, y); ToAnchorX and ToAnchorY decide where that origin falls inside the
			// w by h box.
			float y1 = DalvitixAnchor.ToAnchorY(h, h, anchor);
			float x2 = DalvitixAnchor.ToAnchorX(w, w, anchor);
			float y2 = DalvitixAnchor.ToAnchorY(0.0f, h, anchor);
			
			Matrix4 rotationZ = Matrix4.RotationZ(r);
			Matrix4 translation = Matrix4.Translation(new Vector3(x, y, 0.0f));
			
			// 頂点データ
			float[] vertices = new float[] {
				x1, y2, 0.0f, 
				x2, y2, 0.0f, 
				x2, y1, 0.0f, 
				x1, y1, 0.0f
			};
			
			// Every corner gets the same VectorColor, which gives a flat tint.
			float[] colors = new float[] {
				VectorColor.R, VectorColor.G, VectorColor.B, VectorColor.A, 
				VectorColor.R, VectorColor.G, VectorColor.B, VectorColor.A, 
				VectorColor.R, VectorColor.G, VectorColor.B, VectorColor.A, 
				VectorColor.R, VectorColor.G, VectorColor.B, VectorColor.A
			};
			
			// The rightmost matrix applies first: each corner is rotated by r about the local
			// origin, moved to (x, y), then passed through mMatrix, view and projection.
			Matrix4 matrix = mProjectionMatrix * mViewMatrix * mMatrix * translation * rotationZ;
			
			mPolygon.SetUniformValue(0, ref matrix);
			mGraphicsContext.SetShaderProgram(mPolygon);
			
			mPolygonVertexBuffer.SetVertices(0, vertices);
			mPolygonVertexBuffer.SetVertices(1, colors);
			mGraphicsContext.SetVertexBuffer(0, mPolygonVertexBuffer);
			
			// A four-vertex fan draws the triangles (0,1,2) and (0,2,3), which together cover the
			// rectangle.
			mGraphicsContext.DrawArrays(DrawMode.TriangleFan, 0, 4);
		}

		public override void DrawImage (DalvitixImage image, float dx, float dy, float dw, float dh, 
		                                float sx, float sy, float sw, float sh, float r, 
		                                DalvitixInversion inversion, DalvitixAnchor anchor)
		{
			// アンカー位置
			float x1 = DalvitixAnchor.ToAnchorX(0.0f, dw, anchor);
			float y1 = DalvitixAnchor.ToAnchorY(dh, dh, anchor);
			float x2 = DalvitixAnchor.ToAnchorX(dw, dw, anchor);
			float y2 = DalvitixAnchor.ToAnchorY(0.0f, dh, anchor);
			
			// Flipping moves the source origin to the far edge and negates the size, so the
			// texture is read backwards; e.g. sx 10, sw 20 becomes sx 30, sw -20.
			if (DalvitixInversion.IsHorizontal(inversion))
			{
				sx += sw;
				sw *= -1.0f;
			}
			if (DalvitixInversion.IsVertical(inversion))
			{
				sy += sh;
				sh *= -1.0f;
			}
			
			Matrix4 rotationZ = Matrix4.RotationZ(r);
			Matrix4 translation = Matrix4.Translation(new Vector3(dx, dy, 0.0f));
			
			// 頂点データ
			float[] vertices = new float[] {
				x1, y2, 0.0f, 
				x2, y2, 0.0f, 
				x2, y1, 0.0f, 
				x1, y1, 0.0f
			};
			// Converts the pixel rectangle into 0..1 texture space; e.g. a 256-pixel-wide image
			// with sx 64 and sw 32 gives u 0.25 and uw 0.125.
			float u = sx / image.Width;
			float v = sy / image.Height;
			float uw = sw / image.Width;
			float vh = sh / image.Height;
			// The lower corners take v + vh and the upper corners take v, matching the vertex
			// order above.
			float[] texCoords = new float[]
			{
				// 左下
				u, 
				v + vh, 
				// 右下
				u + uw, 
				v + vh, 
				// 右上
				u + uw, 
				v, 
				// 左上
				u, 
				v, 
			};
			
			mGraphicsContext.SetTexture(0, image.Texture);
			float[] colors = new float[] {
				VectorColor.R, VectorColor.G, VectorColor.B, VectorColor.A, 
				VectorColor.R, VectorColor.G, VectorColor.B, VectorColor.A, 
				VectorColor.R, VectorColor.G, VectorColor.B, VectorColor.A, 
				VectorColor.R, VectorColor.G, VectorColor.B, VectorColor.A
			};
			
			Matrix4 matrix = mProjectionMatrix * mViewMatrix * mMatrix * translation * rotationZ;
			
			mSprite.SetUniformValue(0, ref matrix);
			mGraphicsContext.SetShaderProgram(mSprite);
			
			mImageVertexBuffer.SetVertices(0, vertices);
			mImageVertexBuffer.SetVertices(1, texCoords);
			mImageVertexBuffer.SetVertices(2, colors);
			mGraphicsContext.SetVertexBuffer(0, mImageVertexBuffer);
			
			mGraphicsContext.DrawArrays(DrawMode.TriangleFan, 0, 4);
		}

		/// <summary>
		/// Runs a world point forward through mMatrix, view, projection and mViewport, then divides
		/// by W and returns x and y.
		/// </summary>
		public override Vector2 WorldToNormalized (Vector3 xyz)
		{
			Vector4 pos = xyz.Xyz1;
			
			pos = Mul(pos, mMatrix);
			pos = Mul(pos, mViewMatrix);
			pos = Mul(pos, mProjectionMatrix);
			pos = Mul(pos, mViewport);
			
			pos /= pos.W;
			
			return pos.Xy;
		}

		/// <summary>
		/// Undoes the chain from a viewport point at z 0. After the divide, the point is slid along
		/// the ray from the camera onto the z = 0 plane, and then mMatrix is undone.
		/// </summary>
		public override Vector3 NormalizedToWorld (Vector2 xy)
		{
			Vector4 pos = xy.Xy01;
			
			pos = Mul(pos, mViewport.Inverse());
			pos = Mul(pos, mProjectionMatrix.Inverse());
			pos = Mul(pos, mViewMatrix.Inverse());
			
			pos /= pos.W;
			
			// This step is skipped when the point already lies at the camera's depth, where v.Z
			// would be zero. Otherwise scale brings z to zero; e.g. camera z 1 and pos.Z 0.5 give
			// v.Z -0.5 and scale 1, so z becomes 0.
			if (pos.Z != mCamera.Z)
			{
				Vector3 v = pos.Xyz - mCamera.Xyz;
				float scale = (0.0f - mCamera.Z - v.Z) / v.Z;
				
				pos += v.Xyz0 * scale;
			}
			
			pos = Mul(pos, mMatrix.Inverse());
			
			return pos.Xyz;
		}
	}
}
