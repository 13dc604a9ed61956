/*
 * Runs the framework's pieces on their own, outside any game screens, and checks what each does.
 * Most tests call Device.Start first and then read back GraphicsContext.LastFrame,
 * GraphicsContext.FrameCount or the captured console output. The AfterSwap hook runs after each
 * buffer swap, and the tests use it to see each frame or to call Abort, which ends Run. The
 * loopback Server and FreePort give the example program and HttpDownload real HTTP replies, or a
 * port where nothing listens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FentaLin;
using FentaLin.Audio;
using FentaLin.Example;
using FentaLin.Graphics;
using FentaLin.Network;
using FentaLin.Screen;
using FentaLin.Util;
using FentaLin.Util.Easing;
using Sce.PlayStation.Core.Graphics;
using Xunit;

namespace Tubo.Tests
{
	public class FentaLinTests
	{
		/// <summary>Answers 404 at /none and serves the body elsewhere (at /slow after 300 ms) on a free port of 127.0.0.1 until disposed.</summary>
		private class Server : IDisposable
		{
			/// <summary>
			/// Closing this listener in Dispose makes the pending GetContext on the serving thread
			/// throw, and the catch then ends that thread's loop.
			/// </summary>
			private HttpListener mListener = new HttpListener();
			public string Url { get; private set; }

			public Server(byte[] body)
			{
				Url = "http://127.0.0.1:" + FreePort() + "/";
				mListener.Prefixes.Add(Url);
				mListener.Start();
				// Requests are served one at a time on a background thread, so a /slow reply holds
				// back every request queued behind it for 300 ms.
				new Thread(() => {
					try
					{
						while (true)
						{
							HttpListenerContext context = mListener.GetContext();
							if (context.Request.Url.AbsolutePath == "/slow") { Thread.Sleep(300); }
							// The /none path writes no body, so its 404 reply comes back empty.
							if (context.Request.Url.AbsolutePath != "/none") { context.Response.OutputStream.Write(body, 0, body.Length); }
							else { context.Response.StatusCode = 404; }
							context.Response.Close();
						}
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
			}

			public void Dispose() { mListener.Close(); }
		}

		/// <summary>
		/// Binding to port 0 makes the system pick an unused port, and the listener is stopped at
		/// once so the caller can bind that number itself. Nothing holds the port between Stop and
		/// the caller's own bind, so another process could take it in that gap.
		/// </summary>
		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// Console output is redirected into a StringWriter before Main runs, so the returned
		/// string holds everything the example printed.
		/// </summary>
		private static string RunExample(string url)
		{
			Device.Start();
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			DownloadExample.Main(new string[] { url });
			return output.ToString();
		}

		[Fact]
		public void ExampleShowsTheOverlayAndPrintsTheDownload()
		{
			using (Server server = new Server(new byte[1000]))
			{
				string output = RunExample(server.Url + "data");
				// The quoted overlay line is built from the screen size, the colour and depth
				// formats, the culture and the app name and version.
				Assert.Contains("\"960 x 544 / Rgba / Depth16 / None / en-US / example 1.0\"", output);
				Assert.Contains("download: 200 1000 bytes", output);
			}
		}

		[Fact]
		public void ExampleShowsTheLatestErrorLines()
		{
			using (Server server = new Server(new byte[0]))
			{
				string output = RunExample(server.Url + "none");
				// Both 404 lines appear because the overlay keeps the latest error lines, and the
				// first line of the stack trace follows them.
				Assert.Contains("\"System.Exception: download failed: 404\" \"System.Exception: download failed: 404\" \"   at FentaLin.Example.DownloadExample.Update()", output);
			}
		}

		[Fact]
		public void OverlayRefreshesTheStatisticsAboutEveryHalfSecond()
		{
			Device.Start();
			DalvitixFrameworkDebug.CreateInstance();
			List<string> lines = new List<string>();
			// A frame is recorded only when its text differs from every frame seen so far, so the
			// third distinct frame means the overlay text changed twice. Because that took 0.9 to
			// 1.5 seconds, each refresh came roughly half a second apart.
			GraphicsContext.AfterSwap = () => {
				if (!lines.Contains(GraphicsContext.LastFrame)) { lines.Add(GraphicsContext.LastFrame); }
				if (lines.Count == 3) { DalvitixFramework.Instance.Abort(); }
			};
			DateTime start = DateTime.Now;
			DalvitixFramework.Instance.Run();
			GraphicsContext.AfterSwap = null;
			Assert.InRange((DateTime.Now - start).TotalSeconds, 0.9, 1.5);
			// The first frame shows 0.00fps because no measuring period had finished yet. The
			// second frame differs because a real rate was measured by then.
			Assert.Contains("\"  0.00fps", lines[0]);
			Assert.DoesNotContain("\"  0.00fps", lines[1]);
		}

		[Fact]
		public void DownloadTakesTheWholeBodyAndEndsInErrorOnA404OrARefusal()
		{
			byte[] body = new byte[100000];
			// The fixed seed gives the same 100000 bytes on every run, so a full comparison of the
			// body is repeatable.
			new Random(1).NextBytes(body);
			using (Server server = new Server(body))
			{
				foreach (string path in new string[] { "data", "none" })
				{
					HttpDownload download = new HttpDownload();
					download.Start(server.Url + path);
					while (download.IsBusy) { Thread.Sleep(10); }
					Assert.Equal(path == "none", download.IsError);
					Assert.Equal(path == "none" ? HttpStatusCode.NotFound : HttpStatusCode.OK, download.HttpWebResponse.StatusCode);
					if (path == "data") { Assert.Equal(body, download.Stream.ToArray()); }
				}
				// A second Start while the first request waits leaves only the second one's result.
				HttpDownload again = new HttpDownload();
				again.Start(server.Url + "slow");
				again.Start(server.Url + "data");
				while (again.IsBusy) { Thread.Sleep(10); }
				// The extra 500 ms outlasts the 300 ms delay on /slow. If the first request could
				// still write its late reply into this object, the body checked below would
				// already be wrong.
				Thread.Sleep(500);
				Assert.False(again.IsError);
				Assert.Equal(body, again.Stream.ToArray());
			}
			HttpDownload refused = new HttpDownload();
			// Nothing listens on a newly freed port, so the connection is refused and no response
			// object is ever made.
			refused.Start("http://127.0.0.1:" + FreePort() + "/");
			while (refused.IsBusy) { Thread.Sleep(10); }
			Assert.True(refused.IsError);
			Assert.Null(refused.HttpWebResponse);
		}

		[Fact]
		public void ClearThenDraw()
		{
			Device.Start();
			DalvitixGraphics g = new DalvitixGraphics();
			g.Clear();
			g.DrawPolygon(0, 0, 10, 10, 0, DalvitixAnchor.HV);
			g.DrawImage(DalvitixImage.CreateImage(4, 4, 255, 0, 0, 0), 0, 0, DalvitixAnchor.LT);
			g.GraphicsContext.SwapBuffers();
			// The frame text is checked after SwapBuffers and records what was drawn after the
			// clear.
			Assert.Equal("fill image", GraphicsContext.LastFrame);
		}

		/// <summary>A framework whose Update and Render stages throw.</summary>
		private class Throwing : DalvitixFramework
		{
			public List<string> Ran = new List<string>();
			protected override void Update() { throw new Exception("update"); }
			protected override void UpdateEnd() { Ran.Add("UpdateEnd"); }
			protected override void Render() { throw new Exception("render"); }
			protected override void RenderEnd() { Ran.Add("RenderEnd"); }
			protected override void Error(Exception e) { Ran.Add(e.Message); }
		}

		[Fact]
		public void AStageThatThrowsLeavesTheLaterStagesAndAbortEndsRunAfterTheFrame()
		{
			Device.Start();
			Throwing framework = new Throwing();
			int frames = GraphicsContext.FrameCount;
			// Abort is called after the first swap, so the check below sees exactly one more frame
			// than before Run.
			GraphicsContext.AfterSwap = () => framework.Abort();
			framework.Run();
			GraphicsContext.AfterSwap = null;
			Assert.Equal(frames + 1, GraphicsContext.FrameCount);
			// The list shows that each stage's exception goes to Error and that the matching End
			// stage still runs after the throw.
			Assert.Equal(new string[] { "update", "UpdateEnd", "render", "RenderEnd" }, framework.Ran);
		}

		private class Named : AbstractScreen
		{
			public Named(string name) : base(name) { }
			public override void Dispose() { }
			public override void Update() { }
			public override void Render() { }
		}

		[Fact]
		public void ScreenListFindsTheFirstByNameAndInsertsBefore()
		{
			AbstractScreenList list = new AbstractScreenList();
			Named a = new Named("a"), b = new Named("b"), a2 = new Named("a"), c = new Named("c");
			list.AddRange(new AbstractScreen[] { a, b, a2 });
			Assert.Same(a, list.Get("a"));
			Assert.Null(list.Get("z"));
			// AddPrev(b, c) puts c directly before b. When the target is not in the list, as with
			// x below, nothing is added and the count stays at 4.
			list.AddPrev(b, c);
			Assert.Equal(new AbstractScreen[] { a, c, b, a2 }, list);
			list.AddPrev(new Named("x"), new Named("y"));
			Assert.Equal(4, list.Count);
		}

		public static IEnumerable<object[]> Easings()
		{
			foreach (AbstractEasing e in new AbstractEasing[] { new Quad(), new Cubic(), new Quart(), new Quint(), new Back(), new Bounce(), new Circ(), new Elastic(), new Expo(), new Sine() })
			{
				yield return new object[] { e };
			}
		}

		[Theory]
		[MemberData(nameof(Easings))]
		public void EasingsRunFromZeroToTheChange(AbstractEasing easing)
		{
			// The arguments are the change, the time and the duration. At time 0 every curve gives
			// 0, and at time 2, which equals the duration, every curve gives the full change of 3.
			Assert.Equal(0.0f, easing.In(3.0f, 0.0f, 2.0f), 4);
			Assert.Equal(0.0f, easing.Out(3.0f, 0.0f, 2.0f), 4);
			Assert.Equal(0.0f, easing.InOut(3.0f, 0.0f, 2.0f), 4);
			Assert.Equal(3.0f, easing.In(3.0f, 2.0f, 2.0f), 4);
			Assert.Equal(3.0f, easing.Out(3.0f, 2.0f, 2.0f), 4);
			Assert.Equal(3.0f, easing.InOut(3.0f, 2.0f, 2.0f), 4);
		}

		[Fact]
		public void EasingManagerMapsItsWindow()
		{
			EasingManager manager = new EasingManager(new Quad());
			manager.Set(10.0f, 20.0f, 100.0f, 200.0f);
			// The window runs from time 100 to 200, and time 150 is halfway, t = 0.5. Quad In
			// gives 10 + 10 × 0.25 = 12.5, Out gives 10 + 10 × 0.75 = 17.5, and InOut gives 15.
			Assert.Equal(12.5f, manager.In(150.0f), 4);
			Assert.Equal(17.5f, manager.Out(150.0f), 4);
			Assert.Equal(15.0f, manager.InOut(150.0f), 4);
			// Time 250 is past the window and gives the end value 20. Time 50 is before the window
			// and gives 12.5 again, because t = -0.5 squares to the same 0.25 as t = 0.5.
			Assert.Equal(20.0f, manager.In(250.0f), 4);
			Assert.Equal(12.5f, manager.In(50.0f), 4);
			// With a zero-length window, 100 to 100, Out returns the end value 20 even at time 0.
			manager.Set(10.0f, 20.0f, 100.0f, 100.0f);
			Assert.Equal(20.0f, manager.Out(0.0f), 4);
		}

		[Fact]
		public void AnchorsAndInversions()
		{
			// With size 40, a left anchor keeps 100, a centre anchor subtracts half (80) and a
			// right anchor subtracts all of it (60). For Y, a bottom anchor keeps the value and a
			// top anchor subtracts the full height, so Y grows upward.
			Assert.Equal(100.0f, DalvitixAnchor.ToAnchorX(100.0f, 40.0f, DalvitixAnchor.LT));
			Assert.Equal(80.0f, DalvitixAnchor.ToAnchorX(100.0f, 40.0f, DalvitixAnchor.HB));
			Assert.Equal(60.0f, DalvitixAnchor.ToAnchorX(100.0f, 40.0f, DalvitixAnchor.RV));
			Assert.Equal(100.0f, DalvitixAnchor.ToAnchorY(100.0f, 40.0f, DalvitixAnchor.RB));
			Assert.Equal(80.0f, DalvitixAnchor.ToAnchorY(100.0f, 40.0f, DalvitixAnchor.LV));
			Assert.Equal(60.0f, DalvitixAnchor.ToAnchorY(100.0f, 40.0f, DalvitixAnchor.HT));
			Assert.False(DalvitixInversion.IsHorizontal(DalvitixInversion.NONE) || DalvitixInversion.IsVertical(DalvitixInversion.NONE));
			Assert.True(DalvitixInversion.IsHorizontal(DalvitixInversion.H) && !DalvitixInversion.IsVertical(DalvitixInversion.H));
			Assert.True(DalvitixInversion.IsVertical(DalvitixInversion.V) && !DalvitixInversion.IsHorizontal(DalvitixInversion.V));
			Assert.True(DalvitixInversion.IsHorizontal(DalvitixInversion.HV) && DalvitixInversion.IsVertical(DalvitixInversion.HV));
		}

		[Fact]
		public void SetColorForms()
		{
			Device.Start();
			DalvitixGraphics g = new DalvitixGraphics();
			// The single-argument form reads the colour as ARGB, so 0x20 becomes an alpha of 32.
			g.SetColor(0x20FFFFFFu);
			Assert.Equal(new int[] { 32, 255, 255, 255 }, Argb(g));
			// The alpha byte 0x7F inside the colour value is ignored in favour of the separate
			// alpha argument. Each component keeps only its low byte, so 0x1FF becomes 255 and
			// 0x103 below becomes 3.
			g.SetColor(0x1FF, 0x7F123456);
			Assert.Equal(new int[] { 255, 0x12, 0x34, 0x56 }, Argb(g));
			g.SetColor(1, 2, 0x103);
			Assert.Equal(new int[] { 255, 1, 2, 3 }, Argb(g));
			g.SetColor(4, 5, 6, 7);
			Assert.Equal(new int[] { 4, 5, 6, 7 }, Argb(g));
			// VectorColor holds the same colour scaled to 0 to 1, so a red of 5 becomes 5/255.
			Assert.Equal(5 / 255.0f, g.VectorColor.R, 5);
		}

		private static int[] Argb(DalvitixGraphics g)
		{
			return new int[] { g.ImageColor.A, g.ImageColor.R, g.ImageColor.G, g.ImageColor.B };
		}

		[Fact]
		public void PerformanceRefreshesAfterHalfASecond()
		{
			Performance performance = new Performance();
			performance.BeginUpdate();
			performance.BeginRender();
			// Finish reports true only once half a second has passed since the period began.
			Assert.False(performance.Finish());
			Thread.Sleep(550);
			performance.BeginUpdate();
			performance.BeginRender();
			Assert.True(performance.Finish());
			// Two frames over about 0.55 s give roughly 3.6 fps. The next Finish returns false
			// because a new period has started.
			Assert.InRange(performance.Fps, 3.0f, 4.0f);
			Assert.False(performance.Finish());
		}

		private class Empty : AbstractDalvitixAudioData
		{
			public override void Dispose() { }
		}

		[Fact]
		public void AudioPlayerPlaysMusicAndEffectsAndNothingForEmptyData()
		{
			Device.Start();
			DalvitixAudioPlayer player = new DalvitixAudioPlayer();
			// Audio data that is neither MP3 nor WAV gives null, so nothing can be chained onto
			// it.
			Assert.Null(player.SetAudio(new Empty()));
			player.SetAudio(DalvitixAudioDataMp3.CreateAudioData("/Application/res/audio/b02.mp3")).SetLoop(true).Play();
			player.SetAudio(DalvitixAudioDataWav.CreateAudioData("/Application/res/audio/s02.wav")).Play();
			player.Stop();
			// One Stop call ends both the looping music and the sound effect, and each ending is
			// logged in the order shown.
			Assert.EndsWith("\nsound: play b02.mp3 loop\nsound: stop b02.mp3\nsound: play s02.wav\nsound: stop s02.wav\n", Device.Output.ToString());
		}
	}
}
