// Stand-in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Graphics as a recording screen.
// It renders nothing: each DrawArrays between Clear and SwapBuffers is recorded, and SwapBuffers
// prints the frame as one line on standard output when it differs from the last line printed.
using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Graphics
{
	public enum PixelFormat { None, Rgba, Depth16 }
	public enum MultiSampleMode { None }
	public enum EnableMode { Blend }
	public enum BlendFuncMode { Add }
	public enum BlendFuncFactor { SrcAlpha, OneMinusSrcAlpha }
	public enum DrawMode { TriangleFan }
	public enum TextureFilterMode { Linear }
	public enum VertexFormat { Float2, Float3, Float4 }

	public struct BlendFunc
	{
		public BlendFuncMode Mode;
		public BlendFuncFactor SrcFactor, DstFactor;
		public BlendFunc(BlendFuncMode mode, BlendFuncFactor src, BlendFuncFactor dst) { Mode = mode; SrcFactor = src; DstFactor = dst; }
	}

	public class FrameBuffer
	{
		public int Width { get { return 960; } }
		public int Height { get { return 544; } }
		public PixelFormat ColorFormat { get { return PixelFormat.Rgba; } }
		public PixelFormat DepthFormat { get { return PixelFormat.Depth16; } }
		public MultiSampleMode MultiSampleMode { get { return MultiSampleMode.None; } }
	}

	public class GraphicsContext : IDisposable
	{
		// The device has one screen, so what is recorded belongs to the process, not to a context.
		private static List<string> sItems = new List<string>();
		private static string sLast;
		private static int sFrame;

		/// <summary>The number of frames presented so far.</summary>
		public static int FrameCount { get { return sFrame; } }
		/// <summary>The entries of the last frame presented.</summary>
		public static string LastFrame { get; private set; }
		/// <summary>Called after each SwapBuffers; a test's own hook.</summary>
		public static Action AfterSwap;

		private FrameBuffer mScreen = new FrameBuffer();
		private VertexBuffer mVertexBuffer;
		private Texture2D mTexture;

		public FrameBuffer Screen { get { return mScreen; } }
		public bool Blend { get; private set; }
		public BlendFunc BlendFunc { get; private set; }
		public ShaderProgram ShaderProgram { get; private set; }

		public void Dispose() { }
		/// <summary>
		/// Any mode turns Blend on and nothing here turns it off, unlike the runtime, which enables
		/// only the mode given.
		/// </summary>
		public void Enable(EnableMode mode) { Blend = true; }
		public void SetBlendFunc(BlendFunc func) { BlendFunc = func; }
		public ImageRect GetViewport() { return new ImageRect(0, 0, 960, 544); }
		public void SetShaderProgram(ShaderProgram program) { ShaderProgram = program; }
		public void SetVertexBuffer(int index, VertexBuffer buffer) { mVertexBuffer = buffer; }
		public void SetTexture(int index, Texture2D texture) { mTexture = texture; }

		public void Clear()
		{
			sItems.Clear();
		}

		internal static void Record(string item)
		{
			sItems.Add(item);
		}

		/// <summary>
		/// Mode, first and count are ignored; UVs come from stream 1, and a UV box short of the
		/// whole texture adds its top-left texel, so u from 0.25 on a 256-wide texture gives x 64.
		/// </summary>
		public void DrawArrays(DrawMode mode, int first, int count)
		{
			float[] uv = mVertexBuffer.GetVertices(1);
			if (mVertexBuffer.Formats.Length < 3 || mTexture == null)
			{
				Record("fill");
				return;
			}
			float u1 = Math.Min(uv[0], uv[2]), u2 = Math.Max(uv[0], uv[2]);
			float v1 = Math.Min(uv[5], uv[1]), v2 = Math.Max(uv[5], uv[1]);
			string name = mTexture.Name;
			if (0.001f < u1 || u2 < 0.999f || 0.001f < v1 || v2 < 0.999f)
			{
				name += "@" + (int)Math.Round(u1 * mTexture.Width) + "," + (int)Math.Round(v1 * mTexture.Height);
			}
			Record(name);
		}

		public void SwapBuffers()
		{
			sFrame++;
			LastFrame = string.Join(" ", sItems);
			if (LastFrame != sLast)
			{
				Console.WriteLine("frame " + sFrame + ": " + LastFrame);
				sLast = LastFrame;
			}
			if (AfterSwap != null) { AfterSwap(); }
		}
	}

	public class ShaderProgram : IDisposable
	{
		private Dictionary<int, string> mUniforms = new Dictionary<int, string>();
		public byte[] Code { get; private set; }
		public Matrix4 UniformValue { get; private set; }

		public ShaderProgram(byte[] code) { Code = code; }
		public void SetUniformBinding(int index, string name) { mUniforms[index] = name; }
		public void SetUniformValue(int index, ref Matrix4 value) { UniformValue = value; }
		public void Dispose() { }
	}

	public class VertexBuffer : IDisposable
	{
		private float[][] mStreams;
		public VertexFormat[] Formats { get; private set; }

		public VertexBuffer(int count, params VertexFormat[] formats)
		{
			Formats = formats;
			mStreams = new float[formats.Length][];
		}
		public void SetVertices(int stream, float[] vertices) { mStreams[stream] = vertices; }
		public float[] GetVertices(int stream) { return mStreams[stream]; }
		public void Dispose() { }
	}

	public class Texture2D : IDisposable
	{
		public int Width { get; private set; }
		public int Height { get; private set; }
		/// <summary>The file name, or the quoted text that was drawn into its pixels.</summary>
		public string Name { get; private set; }

		/// <summary>
		/// Only width and height are read, big-endian at bytes 16 to 23 where a PNG keeps them,
		/// unlike the runtime, which decodes the whole image.
		/// </summary>
		public Texture2D(string fileName, bool mipmap)
		{
			byte[] header = new byte[24];
			using (FileStream stream = File.OpenRead(fileName)) { stream.ReadExactly(header, 0, 24); }
			Width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
			Height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
			Name = Path.GetFileName(fileName);
		}

		public Texture2D(int width, int height, bool mipmap, PixelFormat format)
		{
			Width = width;
			Height = height;
			Name = "image";
		}

		public void SetFilter(TextureFilterMode mode) { }

		public void SetPixels(int level, byte[] pixels, int x, int y, int w, int h)
		{
			string text = Image.TextOf(pixels);
			if (text != null) { Name = "\"" + text + "\""; }
		}

		public void Dispose() { }
	}
}
