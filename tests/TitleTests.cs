/*
 * Covers the logo, the title top, the style screen and help, and the screen stack. It also checks
 * the rotation and tilt handling that maps drawn points to touches, and the resource manager and
 * reader. Screen tests step frames through Device and then read the frame text, the console output
 * and the current screen. The coordinate tests build a TuboGraphics and use its DalvitixGraphics
 * directly, and the resource tests make fresh manager and reader instances.
 */
using FentaLin.Device;
using FentaLin.Graphics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Tubo.Graphics;
using Tubo.IO.Resource;
using Tubo.Screen;
using Xunit;

namespace Tubo.Tests
{
	public class TitleTests
	{
		[Fact]
		public void LogoGivesWayToTheTitleTopAfterAboutThreeSeconds()
		{
			Device.Start();
			Device.Until("bg_cyvalix.png");
			int shown = GraphicsContext.FrameCount;
			Device.Until("bg_title_e.png", "btn_game00.png", "btn_movie00.png", "btn_web00.png");
			// The logo stays up for 90 to 130 frames before the title top appears.
			Assert.InRange(GraphicsContext.FrameCount - shown, 90, 130);
		}

		[Fact]
		public void TapOnTheLogoGoesToTheTitleTopAtOnce()
		{
			Device.Start();
			Device.Until("bg_cyvalix.png");
			int shown = GraphicsContext.FrameCount;
			Device.Tap(160, 100);
			Device.Until("bg_title_e.png");
			Assert.InRange(GraphicsContext.FrameCount - shown, 1, 50);
		}

		[Fact]
		public void TitleTopButtons()
		{
			Device.ToTitle();
			// While the finger is down the pressed image 01 is shown, and the browser opens only
			// when the finger is released.
			Device.Press(86, 306);
			Assert.Contains("btn_movie01.png", Device.Frame);
			Device.Release();
			Assert.Contains("browser: " + GameParam.MOVIE_URL, Device.Output.ToString());
			Device.Tap(86, 372);
			Assert.Contains("browser: " + GameParam.WEBTO_URL, Device.Output.ToString());
			Device.Tap(86, 240);
			Device.Step();
			Assert.Contains("bg_title_n.png", Device.Frame);
			Assert.Contains("btn_original00.png", Device.Frame);
		}

		[Fact]
		public void StyleScreenHelpAndBack()
		{
			Device.ToTitle();
			Device.Tap(86, 240);
			BasicScreen title = Device.Screen;
			Device.Tap(244, 429);
			Device.Until("help_455_e.png");
			// A pushed screen that swaps to another still leads back with Pop.
			Device.Screen.Swap(new HelpScreen(HelpScreen.MODE.HELP));
			Device.Step(20);
			Device.Until("help_455_e.png");
			Device.Tap(160, 200);
			Device.Until("bg_title_n.png");
			Assert.Same(title, Device.Screen);
			// 294,429 is the back button of the style screen, and it returns to the title top.
			Device.Tap(294, 429);
			Device.Step();
			Assert.Contains("bg_title_e.png", Device.Frame);
		}

		[Fact]
		public void JapaneseTitleAndHelpImages()
		{
			Device.ToTitle("ja_JP.UTF-8");
			Assert.Contains("bg_title.png", Device.Frame);
			Device.Tap(86, 240);
			Device.Tap(244, 429);
			Device.Until("help_455.png");
		}

		[Fact]
		public void TouchAtADrawnGamePointMapsBackToIt()
		{
			Device.Start();
			DalvitixGraphics g = new TuboGraphics().DalvitixGraphics;
			g.RotationZ = DalvitixMotion.GetRotationZ(0.0f, Rotate.RIGHT);
			g.Scale = DalvitixGraphicsContext.GetMinScale(new Vector2(455, 320));
			// Game point 86,240 is world -74,-13 and is drawn at pixel 458,146.
			Vector2 drawn = g.WorldToNormalized(new Vector3(-74, -13, 0));
			// Normalised coordinates are in pixels from the screen centre at 480,272, with Y
			// flipped, so pixel 458,146 becomes -22,126.
			Assert.Equal(458 - 480, drawn.X, 0);
			Assert.Equal(272 - 146, drawn.Y, 0);
			TouchData touch = new TouchData() { X = 458 / 960.0f - 0.5f, Y = 146 / 544.0f - 0.5f };
			Vector3 back = g.NormalizedToWorld(DalvitixGraphicsContext.ToWorld(touch));
			Assert.Equal(-74, back.X, 0);
			Assert.Equal(-13, back.Y, 0);
		}

		[Fact]
		public void TiltToTheOtherSideTurnsTheViewHalfATurn()
		{
			Device.ToTitle();
			Touch.Feed("tilt 1 0 0");
			// The frame steps and the one-second sleep let the turn to the new rotation finish
			// before the next tap.
			Device.Step(16);
			System.Threading.Thread.Sleep(1000);
			Device.Step();
			// The old pixel for the game button no longer reaches it after the turn, so the title
			// top stays.
			Device.TapScreen(458, 146);
			Device.Step();
			Assert.Contains("bg_title_e.png", Device.Frame);
			// Game 86,240 now lies at pixel 480 - 1.7*(227 - 240), 272 - 1.7*(86 - 160).
			Device.TapScreen(502, 398);
			Device.Step();
			Assert.Contains("bg_title_n.png", Device.Frame);
		}

		[Theory]
		[InlineData(0.0f, -1.0f, 0.0f, Rotate.BASIC)]
		[InlineData(0.0f, 1.0f, 0.0f, Rotate.VFLIP)]
		[InlineData(1.0f, 0.0f, 0.0f, Rotate.LEFT)]
		[InlineData(-1.0f, 0.0f, 0.0f, Rotate.RIGHT)]
		[InlineData(0.6f, 0.6f, 0.0f, Rotate.NONE)]
		[InlineData(0.0f, 0.0f, -1.0f, Rotate.NONE)]
		[InlineData(0.0f, -1.3f, 0.0f, Rotate.BASIC)]
		public void GetRotateFollowsTheDominantAxis(float x, float y, float z, Rotate expected)
		{
			MotionData data = new MotionData() { Acceleration = new Vector3(x, y, z) };
			Assert.Equal(expected, DalvitixMotion.GetRotate(data));
		}

		[Theory]
		[InlineData(0.0f, Rotate.RIGHT, -1.5708f)]
		[InlineData(0.0f, Rotate.LEFT, 1.5708f)]
		[InlineData(3.0f, Rotate.VFLIP, 3.1416f)]
		[InlineData(12.7664f, Rotate.BASIC, 12.5664f)]
		[InlineData(-1.5708f, Rotate.NONE, 0.0f)]
		public void GetRotationZTakesTheShortestWay(float now, Rotate rotate, float expected)
		{
			Assert.Equal(expected, DalvitixMotion.GetRotationZ(now, rotate), 3);
		}

		[Fact]
		public void PopOnTheFirstScreenDoesNothing()
		{
			Device.Start();
			Device.Until("bg_cyvalix.png");
			BasicScreen logo = Device.Screen;
			// Pop on the only screen leaves that screen in place and the app running.
			logo.Pop();
			Device.Step(20);
			Assert.Same(logo, Device.Screen);
			Assert.True(Device.Running);
		}

		[Fact]
		public void ResourceManagerCountsReferences()
		{
			Device.Start();
			ResourceManager manager = ResourceManager.CreateInstance();
			string logo = "/Application/res/image/logo/bg_cyvalix.png";
			manager.Load(new Request(logo, 0));
			manager.Load(new Request(logo, 0));
			// The path was loaded twice, so the first Dispose only lowers its count. The second
			// Dispose removes the entry.
			manager.Dispose(logo);
			Assert.NotNull(manager.GetImage(logo));
			manager.Dispose(logo);
			Assert.Null(manager.Get(logo));

			// A file that is neither an image nor audio, and a file that is missing, both add
			// nothing to the manager.
			manager.Load(new Request("/Application/Tubo.csproj", 0));
			manager.Load(new Request("/Application/res/none.png", 0));
			Assert.Empty(manager);
			Assert.Null(manager.GetImage("/Application/res/none.png"));
			Assert.Null(manager.GetAudio("/Application/res/none.wav"));
		}

		[Fact]
		public void ReaderLoadsTheLastRequestsFirst()
		{
			Device.Start();
			ResourceManager manager = ResourceManager.CreateInstance();
			ResourceReader reader = ResourceReader.CreateInstance();
			reader.Setup(manager);
			reader.Request("/Application/res/image/title/btn_web00.png");
			reader.Request("/Application/res/image/title/btn_web01.png");
			reader.Request("/Application/res/audio/s02.wav");
			// Requests are loaded newest first. Read returns how many requests remain, so after
			// Read(2) one remains, which is btn_web00. The next Read(0) still loads it and returns
			// 0, and a further call returns -1.
			Assert.Equal(1, reader.Read(2));
			Assert.Null(manager.Get("/Application/res/image/title/btn_web00.png"));
			Assert.NotNull(manager.GetAudio("/Application/res/audio/s02.wav"));
			Assert.Equal(0, reader.Read(0));
			Assert.Equal(-1, reader.Read(0));
			Assert.Equal(3, manager.Count);
			// The typed getters return null when the entry is of the other kind.
			Assert.Null(manager.GetImage("/Application/res/audio/s02.wav"));
		}
	}
}
