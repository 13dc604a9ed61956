/*
 * Checks the game rules held in GameGlobal and the game screens: reading stage files, moving to
 * the next stage, tickets, scoring, time limits, where new points appear, ranks and number
 * drawing. Label writes files into a fresh folder, so a test can feed GameGlobal.NewGame the exact
 * data it needs. Some tests drive a real game through the GameTests helpers, and the tests that
 * need private fields or methods of GameScreen and ResultScreen reach them by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using FentaLin.Graphics;
using Sce.PlayStation.Core.Graphics;
using Tubo.Game;
using Tubo.Graphics;
using Tubo.Purchase;
using Tubo.Util;
using Xunit;

namespace Tubo.Tests
{
	public class GameRulesTests
	{
		/// <summary>A label whose folder is a new one under /tmp, holding the files given.</summary>
		private static string Label(params string[] files)
		{
			// The label climbs out of /Application/res, so the folder it names is a new
			// /tmp/tubo-<guid> directory that no other test can share.
			string label = "../../../../../../../../tmp/tubo-" + Guid.NewGuid().ToString("N");
			Directory.CreateDirectory("/Application/res/" + label);
			// The arguments alternate between a file name and its text, so an odd count would read
			// past the end of the array.
			for (int i = 0; i < files.Length; i += 2) { File.WriteAllText("/Application/res/" + label + "/" + files[i], files[i + 1]); }
			return label;
		}

		[Fact]
		public void ReadingSkipsCommentsTakesTheLastStageLineAndLeavesMissingFilesEmpty()
		{
			Device.Start();
			// The .stage file holds 4 and then 2, and the last value read wins, so StageMax is 2.
			// The lines that start with # are skipped.
			GameGlobal.NewGame(Label(".stage", "4\n# count\n2\n", ".clear", "# clear\n100\n200\n", ".info-en", "# tips\nName\tText\n"));
			Assert.Equal(2, GameGlobal.StageMax);
			Assert.Equal(new int[] { 100, 200 }, GameGlobal.Clear);
			Assert.Equal(new string[] { "Name", "Text" }, GameGlobal.InfoEn[0]);
			Assert.Empty(GameGlobal.Rank);
			Assert.Empty(GameGlobal.InfoJa);
			Assert.Empty(GameGlobal.Data);
		}

		[Fact]
		public void NextStageAddsSevenSecondsUpTo99AndReadsTheNextStage()
		{
			Device.Start();
			GameGlobal.NewGame("GAL000");
			Assert.False(GameGlobal.IsLastStage());
			GameGlobal.Timer = 95;
			GameGlobal.NextStage();
			// Seven seconds are added, so 95 + 7 = 102, which is capped at 99.
			Assert.Equal(99, GameGlobal.Timer);
			Assert.Equal(1, GameGlobal.Stage);
			Assert.True(GameGlobal.IsLastStage());
			// Stage 1 is the second stage, so its data comes from the 02 folder, as the file path
			// below shows.
			Assert.Equal(150, GameGlobal.Data[0][5]);
			Assert.EndsWith("GAL000/02/GAL000_02_0.png", GameGlobal.File[0]);
		}

		[Fact]
		public void OnlyTheOriginalStylePlaysWithoutATicket()
		{
			Device.Start();
			GameGlobal.NewGame("GAL000");
			Assert.True(GameGlobal.IsTicket());
			GameGlobal.NewGame("GAL003");
			Assert.False(GameGlobal.IsTicket());
			StoreTests.Own("GAL003");
			StorageGlobal.TicketUpdate(PurchaseGlobal.Purchase.ProductList);
			// Deleting the saved file after TicketUpdate does not change the answer, so IsTicket
			// does not need that file once the update has run.
			File.Delete("/Documents/Save/Ticket.bin");
			Assert.True(GameGlobal.IsTicket());
		}

		/// <summary>Holds the next point pressed from the last frame of its life, the longest hold.</summary>
		private static int HoldLongest(int character)
		{
			GameTests.Play(character);
			int slot = GameTests.LiveSlot();
			GameTests.Slots[slot, 2] = 1;
			Device.Press(GameGlobal.Data[slot][0], GameGlobal.Data[slot][1]);
			return slot;
		}

		[Theory]
		[InlineData(0, 10 + 20 + 40 + 80 + 120 + 120)]
		[InlineData(1, 12 + 24 + 48 + 96 + 144 + 144)]
		public void HoldScoresFromItsStyleTableUpToTheFifthPayout(int character, int score)
		{
			HoldLongest(character);
			// Setting the clear score this high stops the stage from clearing before all six
			// payouts have been counted.
			GameGlobal.Clear[0] = 100000;
			Device.Step(61);
			Assert.Equal(score, GameGlobal.Score);
		}

		[Fact]
		public void RubbingAHeldPointScoresEarly()
		{
			int slot = HoldLongest(0);
			int x = GameGlobal.Data[slot][0], y = GameGlobal.Data[slot][1];
			for (int i = 0; i < 8; i++)
			{
				// Each move shifts the finger 25 pixels across and back again, and eight such
				// moves pay the full 390 without waiting for the hold to end.
				Sce.PlayStation.Core.Input.Touch.Feed("move " + Device.Pixel(x + ((i % 2 == 0) ? 25 : 0), y));
				Device.Step();
			}
			Assert.Equal(10 + 20 + 40 + 80 + 120 + 120, GameGlobal.Score);
		}

		[Fact]
		public void TimeStopsAt99AndScoreAt99999()
		{
			GameTests.Play(0);
			GameGlobal.Clear[0] = 100000;
			GameGlobal.Score = 99990;
			int slot = GameTests.PressPoint();
			GameTests.Game.mFrameCount = 0;
			GameGlobal.Timer = 98;
			Device.Until("clear.png");
			Assert.Equal(99999, GameGlobal.Score);
			Assert.Equal(99, GameGlobal.Timer);
		}

		[Fact]
		public void NewPointsKeepClearOfLivePoints()
		{
			Device.Start();
			string rows = "";
			// Row 1 sits at the same x as row 0 (40), and row 2 sits 50 pixels away at 90. So with
			// slot 0 live, the rows 0 to 2 are all too close, and only rows 3 to 11 may be
			// returned.
			for (int i = 0; i < 12; i++) { rows += (i == 1 ? 40 : 40 + 25 * i) + "\t100\t90\t30\t60\t100\t3\t-1\t0\n"; }
			GameGlobal.NewGame(Label(".stage", "1\n", ".01", rows));
			GameScreen game = new GameScreen();
			int[,] slots = new int[12, 9];
			slots[0, 0] = 1;
			typeof(GameScreen).GetField("tubo_ctr", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, slots);
			MethodInfo next = typeof(GameScreen).GetMethod("getTuboData", BindingFlags.Instance | BindingFlags.NonPublic);
			// 200 random picks make it very unlikely that a close slot chosen by chance goes
			// unseen.
			for (int i = 0; i < 200; i++)
			{
				int slot = (int)next.Invoke(game, null);
				Assert.True(slot > 2, "slot " + slot + " is not clear of slot 0");
			}
		}

		[Fact]
		public void EachGameScreenSpawnsInItsOwnOrder()
		{
			Device.Start();
			FieldInfo random = typeof(GameScreen).GetField("rdm", BindingFlags.Instance | BindingFlags.NonPublic);
			Random first = (Random)random.GetValue(new GameScreen());
			// The two screens are created 20 ms apart, and the check shows they produce different
			// first random numbers.
			System.Threading.Thread.Sleep(20);
			Random second = (Random)random.GetValue(new GameScreen());
			Assert.NotEqual(first.Next(), second.Next());
		}

		[Theory]
		[InlineData(0, "rank_c.png", 3)]
		[InlineData(850, "rank_a.png", 1)]
		[InlineData(1500, "rank_s.png", 0)]
		public void ResultTakesTheHighestRankReached(int score, string image, int cell)
		{
			Device.Start();
			GameGlobal.NewGame("GAL000");
			GameGlobal.Score = score;
			ResultScreen result = new ResultScreen();
			result.Entry();
			Assert.EndsWith("/GAL000/" + image, (string)typeof(ResultScreen).GetField("mName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(result));
			Assert.Equal(cell, typeof(ResultScreen).GetField("mRank", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(result));
		}

		[Theory]
		[InlineData(Digit.Mode.RIGHT, 123, "@60,0 @40,0 @20,0")]
		[InlineData(Digit.Mode.ZERO, 45, "@100,0 @80,0 @0,0 @0,0")]
		[InlineData(Digit.Mode.LEFT, -1, "")]
		public void DigitDrawsANumberFromTheStrip(Digit.Mode mode, int n, string cells)
		{
			Device.Start();
			Digit digit = new Digit();
			digit.Set(DalvitixImage.CreateImage("/Application/res/image/game/num_common_00.png"), 20, 24, 2, 4, mode);
			GraphicsContext context = DalvitixGraphicsContext.Instance.GraphicsContext;
			context.Clear();
			digit.Draw(new TuboGraphics(), n, 10, 10, DalvitixAnchor.LT);
			context.SwapBuffers();
			Assert.Equal(cells, GraphicsContext.LastFrame.Replace("num_common_00.png", ""));
		}
	}
}
