using System;
using System.IO;
using System.Reflection;
using FentaLin;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Xunit;
using Tubo.Screen;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tubo.Tests
{
	/// <summary>
	/// Runs the game as GameMain.Main joins it, frame by frame, with the touch script and the
	/// recording screen of the stand-in.
	/// </summary>
	public static class Device
	{
		private static MethodInfo sUpdate = typeof(DalvitixFramework).GetMethod("RunUpdate", BindingFlags.Instance | BindingFlags.NonPublic);
		private static MethodInfo sRender = typeof(DalvitixFramework).GetMethod("RunRender", BindingFlags.Instance | BindingFlags.NonPublic);

		public static StringWriter Output;

		/// <summary>Starts GameMain.Main and stops its loop after the first frame; the stored tickets go first unless kept.</summary>
		public static void Start(string lang = "en_US.UTF-8", bool keepSave = false)
		{
			if (!keepSave && File.Exists("/Documents/Save/Ticket.bin")) { File.Delete("/Documents/Save/Ticket.bin"); }
			Environment.SetEnvironmentVariable("LANG", lang);
			Touch.Reset();
			// The view that the game screens share starts anew, as in a new run.
			typeof(BasicGameScreen).GetField("g", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			Output = new StringWriter();
			Console.SetOut(Output);
			GraphicsContext.AfterSwap = () => DalvitixFramework.Instance.Abort();
			GameMain.Main(new string[0]);
			GraphicsContext.AfterSwap = null;
		}

		public static string Frame { get { return GraphicsContext.LastFrame; } }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				sUpdate.Invoke(DalvitixFramework.Instance, null);
				sRender.Invoke(DalvitixFramework.Instance, null);
			}
		}

		/// <summary>The first screen of the list, the one shown.</summary>
		public static BasicScreen Screen { get { return (BasicScreen)DalvitixFramework.Instance.List[0]; } }

		public static bool Running
		{
			get { return typeof(BasicScreen).GetField("mState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Screen).ToString() == "RUN"; }
		}

		/// <summary>Steps until the shown screen runs and its frame shows every entry given.</summary>
		public static void Until(params string[] entries)
		{
			for (int i = 0; i < 3000; i++)
			{
				Step();
				bool all = Running;
				foreach (string e in entries) { all &= Frame.Contains(e); }
				if (all) { return; }
			}
			Assert.Fail("never shown: " + string.Join(" ", entries) + "\nlast: " + Frame);
		}

		/// <summary>Screen pixel of a point of the game's 320x455 layout, drawn turned and scaled 1.7.</summary>
		public static string Pixel(int x, int y)
		{
			return (int)Math.Round(480 + 1.7 * (227 - y)) + " " + (int)Math.Round(272 + 1.7 * (x - 160));
		}

		public static void Press(int x, int y)
		{
			Touch.Feed("down " + Pixel(x, y));
			Step(2);
		}

		public static void Release()
		{
			Touch.Feed("up");
			Step();
		}

		/// <summary>Taps a point of the game layout.</summary>
		public static void Tap(int x, int y)
		{
			Press(x, y);
			Release();
		}

		/// <summary>Starts the game and taps past the logo to the title top.</summary>
		public static void ToTitle(string lang = "en_US.UTF-8")
		{
			Start(lang);
			Until("bg_cyvalix.png");
			Tap(160, 100);
			Until("btn_game00.png");
		}

		/// <summary>Taps a pixel of the screen, as the dialogs take them.</summary>
		public static void TapScreen(int x, int y)
		{
			Touch.Feed("down " + x + " " + y);
			Touch.Feed("up");
			Step(2);
		}
	}
}
