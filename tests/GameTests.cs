/*
 * Plays the game the way a player would, by tapping and stepping frames through Device, and checks
 * the screens and sounds that result. Play and ToPlay take a test from the title top to a running
 * stage. LiveSlot and PressPoint then find a point that has appeared by reading the private 12 by
 * 9 slot table of the current GameScreen. Other test classes use these helpers too, so if the tap
 * positions or the slot layout change, those tests change with them.
 */
using System;
using System.Reflection;
using Tubo.Game;
using Xunit;

namespace Tubo.Tests
{
	public class GameTests
	{
		public static GameScreen Game { get { return Device.Screen as GameScreen; } }

		/// <summary>From the title top to the first stage of character i, through the help on a first pick.</summary>
		public static void Play(int i, string lang = "en_US.UTF-8")
		{
			Device.ToTitle(lang);
			Device.Tap(86, 240);
			// Style rows are 60 pixels apart, starting at y = 72, so the tap for row i is at 72 +
			// 60i.
			Device.Tap(119, 72 + 60 * i);
			Device.Until("help_455");
			Device.Tap(160, 200);
			ToPlay();
		}

		public static void ToPlay()
		{
			// The loop gives up after 400 frames, and the assert after it then fails with the step
			// the screen reached instead of waiting forever.
			for (int i = 0; i < 400 && !(Game != null && Game.mGameStep == GameScreen.GameStep.PLAY); i++) { Device.Step(); }
			Assert.Equal(GameScreen.GameStep.PLAY, Game.mGameStep);
		}

		public static int[,] Slots { get { return (int[,])typeof(GameScreen).GetField("tubo_ctr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game); } }

		/// <summary>Steps until a point of the slots given has appeared and returns its slot.</summary>
		public static int LiveSlot(params int[] slots)
		{
			for (int n = 0; n < 3000; n++)
			{
				for (int i = 0; i < 12; i++)
				{
					// A slot counts as a live point when its columns 0 and 1 are both 1. Passing
					// no slots accepts any of the 12.
					if (Slots[i, 0] == 1 && Slots[i, 1] == 1 && (slots.Length == 0 || Array.IndexOf(slots, i) != -1)) { return i; }
				}
				// The timer is reset to 50 on every frame so that the stage cannot run out of time
				// while the loop waits.
				GameGlobal.Timer = 50;
				Device.Step();
			}
			throw new Exception("no point appeared");
		}

		/// <summary>Puts a finger on the next point of the slots given that appears and returns its slot.</summary>
		public static int PressPoint(params int[] slots)
		{
			int slot = LiveSlot(slots);
			Device.Press(GameGlobal.Data[slot][0], GameGlobal.Data[slot][1]);
			return slot;
		}

		[Fact]
		public void FirstPickShowsHelpThenPlayAndLaterPicksPlayAtOnce()
		{
			// The labels are listed in style-row order, so row i plays labels[i].
			string[] labels = { "GAL000", "GAL003", "GAL002", "GAL005", "GAL004", "GAL001" };
			Play(0);
			Assert.Contains("GAL000_01_0.png", Device.Frame);
			for (int i = 1; i < 6; i++)
			{
				// Setting the timer to 0 ends the stage. The exit button at 160,434 on the results
				// screen then leads back to the style screen, and a repeat pick goes straight to
				// play without the help.
				GameGlobal.Timer = 0;
				Device.Until("btn_exit_00.png");
				Device.Tap(160, 434);
				Device.Until("btn_original00.png");
				Device.Tap(119, 72 + 60 * i);
				ToPlay();
				Assert.Equal(labels[i], GameGlobal.Label);
				Assert.Contains(labels[i] + "_01_0.png", Device.Frame);
			}
		}

		[Fact]
		public void StageCountsDownAndPointsAppearAndFade()
		{
			Device.ToTitle();
			Device.Tap(86, 240);
			Device.Tap(119, 72);
			Device.Until("help_455");
			Device.Tap(160, 200);
			Device.Until("\"3\"");
			Device.Until("\"2\"");
			Device.Until("\"1\"");
			Device.Until("msg_start.png");
			ToPlay();
			Device.Until("time_circle.png");
			Device.Until("vanish.png");
		}

		[Fact]
		public void HoldingAPointScoresAndAddsTime()
		{
			Play(0);
			int slot = PressPoint();
			Device.Step(2);
			Assert.Equal(10, GameGlobal.Score);
			Assert.Contains("num_common_00.png@20,0 num_common_00.png@0,0 num_common_00.png@0,0", Device.Frame);
			Assert.Contains("num_time_00.png@40,0 num_time_00.png@20,0", Device.Frame);
			Game.mFrameCount = 0;
			int before = GameGlobal.Timer;
			Device.Until("clear.png");
			// A point that is held to the end adds 3 seconds to the timer.
			Assert.Equal(before + 3, GameGlobal.Timer);
			Assert.Contains("sound: play s04_a2.wav", Device.Output.ToString());
		}

		[Fact]
		public void APointLeftAloneTakesThreeSeconds()
		{
			Play(0);
			int slot = LiveSlot();
			// Column 1 reaching 11 marks the last stage of the point's life. The next frame
			// removes it and takes 3 seconds off the timer.
			while (Slots[slot, 1] != 11) { Device.Step(); }
			Game.mFrameCount = 0;
			int before = GameGlobal.Timer;
			Device.Step();
			Assert.Equal(0, Slots[slot, 0]);
			Assert.Equal(before - 3, GameGlobal.Timer);
			Assert.Contains("num_time_01.png", Device.Frame);
		}

		[Fact]
		public void WarningSoundAtFiveSecondsLeft()
		{
			Play(0);
			// From 6 seconds, 63 frames bring the timer down to the warning at five seconds, which
			// plays s03 and switches the digits to the other strip.
			GameGlobal.Timer = 6;
			Device.Step(63);
			Assert.Contains("sound: play s03.wav", Device.Output.ToString());
			Assert.Contains("num_common_01.png", Device.Frame);
		}

		[Fact]
		public void APointWithATipShowsItWhileHeld()
		{
			Play(0);
			// Only slots 0 and 11 carry a tip, so the text expected depends on which of them
			// appeared first.
			int slot = PressPoint(0, 11);
			Assert.Contains("img_lower.png", Device.Frame);
			Assert.Contains(slot == 0 ? "\"Shoulder\" \"Eases a stiff neck.\"" : "\"Back\" \"Warms the back\" \"and calms the breath.\"", Device.Frame);
			Device.Release();
			Assert.DoesNotContain("img_lower.png", Device.Frame);
		}

		[Fact]
		public void TipTextsInJapanese()
		{
			Play(0, "ja_JP.UTF-8");
			// A score of 300 clears the first stage, and the tips for its points are then shown.
			GameGlobal.Score = 300;
			Device.Until("point_y.png");
			Assert.Contains("\"肩\" \"首のこりをほぐします\"", Device.Frame);
			Assert.Contains("\"背中\" \"背中を温め\" \"呼吸を落ち着かせます\"", Device.Frame);
		}

		[Fact]
		public void ClearedStageShowsTipsThenTheNextStage()
		{
			Play(0);
			GameGlobal.Score = 300;
			Device.Until("point_y.png", "img_lower.png", "\"Shoulder\"");
			Device.Tap(160, 200);
			ToPlay();
			Assert.Equal(1, GameGlobal.Stage);
			Assert.Contains("GAL000_02_0.png", Device.Frame);
			// 800 clears the second and last stage, and the results show rank a with "2/2".
			GameGlobal.Score = 800;
			Device.Until("\"Back\"");
			Device.Tap(160, 200);
			Device.Until("bg_result.png", "rank_a.png");
			Assert.Contains("\"2/2\"", Device.Frame);
		}

		[Fact]
		public void ClearedAddonStageWithoutTicketGoesToTheStore()
		{
			// Character 1 is an add-on style, and clearing its free first stage without a ticket
			// opens the add-on offer.
			Play(1);
			GameGlobal.Score = 300;
			Device.Until("point_y.png");
			Device.Tap(160, 200);
			Device.Until("dialog[\"Add-ons Offer\"");
		}

		[Fact]
		public void TimeUpShowsTheResultsAndExitReturnsToTheStyleScreen()
		{
			Play(0);
			GameGlobal.Score = 250;
			GameGlobal.Timer = 0;
			Device.Until("msg_timeup.png");
			// A score of 250 gives rank c and "0/2" because no stage was cleared.
			Device.Until("bg_result.png", "rank_c.png", "num_rank.png@288,0");
			Assert.Contains("num_score.png@0,0 num_score.png@160,0 num_score.png@64,0 num_score.png@0,0 num_score.png@0,0", Device.Frame);
			Assert.Contains("\"0/2\"", Device.Frame);
			Device.Press(160, 434);
			Assert.Contains("btn_exit_01.png", Device.Frame);
			Device.Release();
			Device.Until("btn_original00.png");
		}
	}
}
