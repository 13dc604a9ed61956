/*
 * Holds the single graphics context and the two shader programs that every DalvitixGraphics
 * instance draws with. It also has helpers that scale touch input and sizes against the screen.
 * Initialize must run first: it creates the shared instance, turns on alpha blending, and loads
 * both shaders from resources embedded in the assembly. Width, Height, ToWorld and the scale
 * helpers all read through that instance.
 */
using System;
using System.IO;
using System.Reflection;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace FentaLin.Graphics
{
	public class DalvitixGraphicsContext
	{
		private static DalvitixGraphicsContext mInstance;
		
		private GraphicsContext mGraphicsContext;
		private ShaderProgram mPolygonShaderProgram;
		private ShaderProgram mSpriteShaderProgram;

		public static DalvitixGraphicsContext Instance
		{
			get
			{
				return mInstance;
			}
		}
		public static int Width
		{
			get
			{
				return mInstance.mGraphicsContext.Screen.Width;
			}
		}
		public static int Height
		{
			get
			{
				return mInstance.mGraphicsContext.Screen.Height;
			}
		}
		public GraphicsContext GraphicsContext
		{
			get
			{
				return mInstance.mGraphicsContext;
			}
		}
		internal ShaderProgram PolygonShaderProgram
		{
			get
			{
				return mPolygonShaderProgram;
			}
		}
		internal ShaderProgram SpriteShaderProgram
		{
			get
			{
				return mSpriteShaderProgram;
			}
		}

		public static void Initialize ()
		{
			mInstance = new DalvitixGraphicsContext();
			mInstance.mGraphicsContext = new GraphicsContext();
			// 透過処理ON
			mInstance.mGraphicsContext.Enable(EnableMode.Blend);
			// Alpha blending: the result is source × source alpha + destination × (1 − source
			// alpha).
			mInstance.mGraphicsContext.SetBlendFunc(new BlendFunc(
				BlendFuncMode.Add, 
				BlendFuncFactor.SrcAlpha, 
				BlendFuncFactor.OneMinusSrcAlpha
				));
			// シェーダ読み込み
			mInstance.mPolygonShaderProgram = CreatePolygonShader();
			mInstance.mSpriteShaderProgram = CreateSpriteShader();
		}
		
		private static ShaderProgram CreatePolygonShader()
		{
			string path = "FentaLin.shaders.polygon.cgx";
			var assembly = Assembly.GetExecutingAssembly();
			// Fails early, naming the resource, when the compiled shader is not embedded, rather
			// than getting a null stream below.
			if (assembly.GetManifestResourceInfo(path) == null)
			{
				throw new FileNotFoundException("File not found.", path);
			}
			var stream = assembly.GetManifestResourceStream(path);
			var buffer = new byte[stream.Length];
			stream.Read(buffer, 0, buffer.Length);
			stream.Dispose();
			
			var shader = new ShaderProgram(buffer);
			// Uniform index 0 is bound to u_WorldMatrix, which DalvitixGraphics sets through
			// SetUniformValue(0).
			shader.SetUniformBinding(0, "u_WorldMatrix");
			return shader;
		}

		private static ShaderProgram CreateSpriteShader()
		{
			string path = "FentaLin.shaders.sprite.cgx";
			var assembly = Assembly.GetExecutingAssembly();
			if (assembly.GetManifestResourceInfo(path) == null)
			{
				throw new FileNotFoundException("File not found.", path);
			}
			var stream = assembly.GetManifestResourceStream(path);
			var buffer = new byte[stream.Length];
			stream.Read(buffer, 0, buffer.Length);
			stream.Dispose();
			
			var shader = new ShaderProgram(buffer);
			// Uses the same uniform 0 binding as the polygon shader, so both draw paths set their
			// matrix the same way.
			shader.SetUniformBinding(0, "u_WorldMatrix");
			return shader;
		}
		
		public static Vector2 ToWorld(TouchData touchData)
		{
			// Scales touch X and Y by the screen size and negates Y to fit the y-up world space;
			// e.g. X 0.25 on a 960-wide screen gives 240.
			return new Vector2(touchData.X * Width, touchData.Y * -Height);
		}
		
		// 比率を取得
		public static float GetMinScale(Vector2 v)
		{
			// Returns the largest scale at which v still fits the screen; e.g. a 960×544 screen
			// with v (480, 544) gives min(2, 1) = 1. This only yields infinity when both
			// components are zero.
			float r = Math.Min(Width / v.X, Height / v.Y);
			if (float.IsInfinity(r))
			{
				r = 1.0f;
			}
			return r;
		}
		
		// 比率を取得
		public static float GetMaxScale(Vector2 v)
		{
			// Returns the smallest scale that covers the screen; the same example gives 2. Any
			// zero component yields infinity, which is replaced by 1.
			float r = Math.Max(Width / v.X, Height / v.Y);
			if (float.IsInfinity(r))
			{
				r = 1.0f;
			}
			return r;
		}
	}
}
