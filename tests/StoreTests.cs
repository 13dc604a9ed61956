/*
 * Drives the add-on store dialogs by tapping screen pixels, with the purchase service held in
 * PurchaseGlobal.Purchase. A test can set that service's next result, its valid tickets and its
 * product and ticket information before each step. The dialog text in a frame lists each button
 * with its top-left corner and its size, so each tap is placed inside a button shown there.
 * StorageGlobal keeps the tickets after a purchase, and the Own helper is also used by
 * GameRulesTests.
 */
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Services;
using Tubo.Game;
using Tubo.Purchase;
using Tubo.UI;
using Xunit;

namespace Tubo.Tests
{
	public class StoreTests
	{
		/// <summary>
		/// The Back button covers x 270 to 470 and Add-on List covers 490 to 690, both on y 432 to
		/// 492. That is why the taps at 370,462 and 590,462 hit them.
		/// </summary>
		private const string Offer = "dialog[\"Add-ons Offer\" \"Free game stage ended.\\nPlease purchase add-ons and\\nenjoy the game further.\" button \"Back\" 270,432,200x60 button \"Add-on List\" 490,432,200x60]";

		/// <summary>Plays the first stage of the office lady and clears it, which leads to the store.</summary>
		private static void ToStore(string lang = "en_US.UTF-8")
		{
			GameTests.Play(1, lang);
			GameGlobal.Score = 300;
			Device.Until("point_y.png");
			Device.Tap(160, 200);
			Device.Until("dialog[");
		}

		private static void ToList()
		{
			ToStore();
			Device.TapScreen(590, 462);
			Device.Until("\"Add-on List\"]");
		}

		/// <summary>The store holds a valid ticket for the label, and the product and ticket information is fetched.</summary>
		public static void Own(string label)
		{
			PurchaseGlobal.Purchase.MarkTicketValid(label);
			// The product and ticket information is fetched again after the ticket is marked, so
			// the new ticket shows up.
			PurchaseGlobal.Purchase.GetProductInfo(null);
			PurchaseGlobal.Purchase.GetTicketInfo();
		}

		/// <summary>The check box of list row i.</summary>
		private static void Tick(int row)
		{
			// Each check box is 56 pixels square, starting at 112,110, and the rows are 68 pixels
			// apart. So the tap lands on the centre, at 140 and 138 + 68 × row.
			Device.TapScreen(140, 138 + 68 * row);
		}

		[Fact]
		public void OfferBackReturnsToTheStyleScreenAndAddOnListShowsTheFive()
		{
			ToStore();
			Assert.Contains(Offer, Device.Frame);
			Device.TapScreen(370, 462);
			Device.Until("btn_original00.png");

			ToList();
			// No box starts ticked, and the Purchase button below stays disabled until one is.
			Assert.StartsWith("dialog[obi.png check 112,110,56x56 off", Device.Frame);
			Assert.True(PurchaseGlobal.Purchase.IsProductInfoComplete);
			Assert.True(PurchaseGlobal.Purchase.IsTicketInfoComplete);
			Assert.Contains("\"Office lady\" \"$0.99\" ad_03.png \"Let's relax an office lady.\"", Device.Frame);
			Assert.Contains("check 112,178,56x56 off \"J-POP idol\" \"$0.99\" ad_02.png \"Let's relax a J-POP idol.\"", Device.Frame);
			Assert.Contains("\"Nurse\" \"$0.99\" ad_01.png \"Let's relax a nurse.\"", Device.Frame);
			Assert.Contains("button \"Purchase\" 336,444,240x60 disabled", Device.Frame);
		}

		[Fact]
		public void PurchaseIsRefusedAndTheErrorLeadsBackToTheList()
		{
			ToList();
			Tick(1);
			Assert.Contains("check 112,178,56x56 on", Device.Frame);
			// With a box ticked, Purchase is enabled at 336,444 with a size of 240x60, and the tap
			// at 456,474 falls inside it.
			Assert.Contains("button \"Purchase\" 336,444,240x60 \"Add-on List\"]", Device.Frame);
			Device.TapScreen(456, 474);
			Device.Until("dialog[\"ERROR\" \"Error has occurred when\\nprocessing purchase order.\" button \"Back\" 380,432,200x60]");
			Assert.False(GameGlobal.IsTicket());
			// The error dialog's only button covers 380 to 580, so 480,462 hits it. The tap at
			// 216,474 then closes the list and returns to the style screen.
			Device.TapScreen(480, 462);
			Device.Until("\"Add-on List\"]");
			Device.TapScreen(216, 474);
			Device.Until("btn_original00.png");
		}

		[Fact]
		public void TicketsAreStoredAndReadAtTheNextStart()
		{
			Device.Start();
			Own("GAL004");
			StorageGlobal.TicketUpdate(PurchaseGlobal.Purchase.ProductList);
			Assert.True(File.Exists("/Documents/Save/Ticket.bin"));
			// Restarting with keepSave reads back the saved file, so only GAL004 is found as a
			// ticket.
			Device.Start(keepSave: true);
			Assert.True(StorageGlobal.IsTicket("GAL004"));
			Assert.False(StorageGlobal.IsTicket("GAL003"));
			Assert.False(StorageGlobal.IsTicket("GAL999"));
		}

		[Fact]
		public void WithAValidTicketTheRowIsTickedAndTheCharacterGoesOn()
		{
			ToStore();
			PurchaseGlobal.Purchase.MarkTicketValid("GAL003");
			Device.TapScreen(590, 462);
			Device.Until("check 112,110,56x56 on disabled \"Office lady\"");
			Device.TapScreen(216, 474);
			Device.Until("btn_original00.png");
			// 132 is the row 1 position, 72 + 60. With a valid ticket, clearing the stage now
			// leads to the second stage instead of the store.
			Device.Tap(119, 132);
			GameTests.ToPlay();
			GameGlobal.Score = 300;
			Device.Until("point_y.png");
			Device.Tap(160, 200);
			GameTests.ToPlay();
			Assert.Equal(1, GameGlobal.Stage);
			Assert.Contains("GAL003_02_0.png", Device.Frame);
		}

		[Fact]
		public void JapaneseDialogTexts()
		{
			ToStore("ja_JP.UTF-8");
			Assert.Contains("dialog[\"アドオン案内\" \"フリーステージはここまで\\n続きはアドオンを\\n購入してお楽しみください\" button \"戻る\"", Device.Frame);
			Device.TapScreen(590, 462);
			Device.Until("\"アドオン一覧\"]");
			Assert.Contains("\"OLさんの疲れを癒しましょう\"", Device.Frame);
		}

		[Fact]
		public void CancelledPurchaseReturnsToTheListWithoutATicketAndGoesOnWithOne()
		{
			ToList();
			Tick(0);
			PurchaseGlobal.Purchase.SetNextResult(CommonDialogResult.Cancelled);
			Device.TapScreen(456, 474);
			Device.Until("\"Add-on List\"]");

			// This time the ticket is valid before the cancelled purchase, so the game goes on to
			// the next stage instead of back to the list.
			Tick(0);
			PurchaseGlobal.Purchase.MarkTicketValid("GAL003");
			PurchaseGlobal.Purchase.GetTicketInfo();
			PurchaseGlobal.Purchase.SetNextResult(CommonDialogResult.Cancelled);
			Device.TapScreen(456, 474);
			GameTests.ToPlay();
			Assert.Equal(1, GameGlobal.Stage);
		}

		[Fact]
		public void FailedCheckShowsTheCheckErrorAndRetryChecksAgain()
		{
			ToStore();
			PurchaseGlobal.Purchase.SetNextResult(CommonDialogResult.Error);
			Device.TapScreen(590, 462);
			Device.Until("dialog[\"ERROR\" \"Error has occurred when\\ngetting purchase-related\\ninformation.\" button \"Back\" 270,432,200x60 button \"Retry\" 490,432,200x60]");
			// This tap hits Retry, which asks for the information again. That check succeeds, so
			// the list opens.
			Device.TapScreen(590, 462);
			Device.Until("\"Add-on List\"]");
		}

		[Fact]
		public void CheckedProductsLeaveOutOwnedRows()
		{
			Device.Start();
			Own("GAL002");
			AddonDialog addon = new AddonDialog(PurchaseGlobal.Purchase);
			Assert.Empty(addon.GetCheckProduct());
			addon.Show();
			foreach (int row in new int[] { 4, 2 })
			{
				// Touch positions are normalised to the range -0.5 to 0.5 around the screen centre
				// of a 960x544 screen. The row positions are the same as those in Tick.
				TouchData up = new TouchData() { Status = TouchStatus.Up, X = 140 / 960.0f - 0.5f, Y = (138 + 68 * row) / 544.0f - 0.5f };
				UISystem.Update(new List<TouchData>() { up });
			}
			// Rows 4 and 2 are ticked while GAL002 is owned, and only those two products come
			// back.
			Assert.Equal(new string[] { "GAL005", "GAL001" }, addon.GetCheckProduct());
		}
	}
}
