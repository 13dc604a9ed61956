/*
 * Runs the add-on purchase flow as a state machine driven by dialogs and by the shared
 * PurchaseGlobal.Purchase object. Setup opens the info dialog, and its list button moves to CHECK,
 * where Proc fetches product info and then ticket info, one request at a time, and opens the
 * add-on list once both are complete. The list's purchase button fills cart and moves to PURCHASE,
 * where Proc buys the entries from the front, one per request. Dialog button handlers and Proc
 * share the state and busy fields, and each Create method disposes the previous dialog held in its
 * field before building a new one.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Input;
using FentaLin;
using Tubo.UI;
using Tubo.Screen;
using Tubo.Game;

namespace Tubo.Purchase
{
	public class PurchaseScreen : BasicGameScreen
	{
		public enum STATE
		{
			NONE = 0,
			INFO,
			CHECK,
			CHECK_ERROR,
			ADDONLIST,
			PURCHASE,
			PURCHASE_ERROR,
			EXIT,
		}
		
		/// <summary>
		/// True while a request on PurchaseGlobal.Purchase is outstanding; Proc starts a new
		/// request only when it is false, and otherwise waits for State to become Finished.
		/// </summary>
		private bool busy = false;										// ビジィーフラグ

		private STATE state;											// 状態管理
		private Common1Dialog common1;									// ダイアログ管理1
		private Common2Dialog common2;									// ダイアログ管理2
		private AddonDialog addon;										// ダイアログ管理3
		
		/// <summary>
		/// Product identifiers picked in the add-on dialog; Proc buys cart[0] and removes it only
		/// after an OK result, so an entry that errors or is cancelled stays at the front.
		/// </summary>
		private List<string> cart;										// カートに入っているアドオン

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PurchaseScreen() : base("purchase")
		{
		}
		
		/// <summary>
		/// 破棄
		/// </summary>
		public override void Dispose()
		{
		}
		
		/// <summary>
		/// 前処理
		/// </summary>
		public override void Setup()
		{
			state = STATE.INFO;

			// 説明ダイアログの作成
			CreateInfo();
		}
		
		/// <summary>
		/// 処理
		/// </summary>
		public override void Proc()
		{
			// Feeds this frame's touch data to the UI so the dialog buttons can fire their
			// handlers.
			UISystem.Update(DalvitixFramework.Instance.TouchDataList);
			
			// Only CHECK and PURCHASE do work here; in every other state progress comes only from
			// dialog button handlers.
			switch(state)
			{
				case STATE.INFO:							// 説明
					// 常駐制御
					break;
				case STATE.CHECK:							// チェック
					// Once both flags are set, the ticket data is stored and the add-on list
					// opens, and the request block below then has nothing left to start.
					if(PurchaseGlobal.Purchase.IsProductInfoComplete && PurchaseGlobal.Purchase.IsTicketInfoComplete)
					{	// 取得完了したら
						StorageGlobal.TicketUpdate(PurchaseGlobal.Purchase.ProductList);
						
						// アドオン一覧ダイアログの作成
						state = STATE.ADDONLIST;
						CreateAddon();
					}
					
					if(!busy)
					{	// 処理中がなければ
						// Product info is requested first, and ticket info only after product info
						// is complete, so at most one request runs at a time.
						if(!PurchaseGlobal.Purchase.IsProductInfoComplete)
						{// 商品情報の取得
							PurchaseGlobal.Purchase.GetProductInfo(null);
							busy = true;
						}
						else if(!PurchaseGlobal.Purchase.IsTicketInfoComplete)
						{// 取得しているチケット情報の取得
							PurchaseGlobal.Purchase.GetTicketInfo();
							busy = true;
						}
					}
					else
					{
						// Clearing busy on Finished lets the next frame start the ticket request
						// or, with both complete, open the list; an OK result needs no branch
						// here.
						if(PurchaseGlobal.Purchase.State == CommonDialogState.Finished)
						{	// ブロック終了
							busy = false;
							
							// Cancel returns to the info dialog, and any result other than OK or
							// Cancelled shows the check error dialog with its Retry button.
							if(PurchaseGlobal.Purchase.Result == CommonDialogResult.Cancelled)
							{	// キャンセル
								// 説明ダイアログの作成
								state = STATE.INFO;
								CreateInfo();
							}
							else if(PurchaseGlobal.Purchase.Result != CommonDialogResult.OK)
							{	// エラー
								// チェックエラーダイアログの作成
								state = STATE.CHECK_ERROR;
								CreateCheckError();
							}
						}
					}
					break;
				case STATE.PURCHASE:						// 購入
					if(!busy)
					{	// 処理中がなければ
						if(0 < cart.Count)
						{
							// Only the front entry is bought per request; the next one starts on a
							// later frame, after this request finishes.
							PurchaseGlobal.Purchase.Purchase(cart[0]);
							busy = true;
						}
					}
					else
					{
						// Ticket data is refreshed after every finished purchase, whatever the
						// result.
						if(PurchaseGlobal.Purchase.State == CommonDialogState.Finished)
						{	// ブロック終了ブロック終了
							// 取得しているチケット情報の取得
							StorageGlobal.TicketUpdate(PurchaseGlobal.Purchase.ProductList);
							
							busy = false;
							
							if(PurchaseGlobal.Purchase.Result == CommonDialogResult.OK)
							{	// 「ＯＫ」
								// Because removal happens only on OK, a cart of two items needs
								// two finished OK requests before its count reaches 0.
								cart.RemoveAt(0);
								if(0 == cart.Count)
								{	// 全てが取得できたら
									state = STATE.EXIT;

									// GameGlobal.IsTicket decides the exit: false reopens the
									// add-on list, true advances to the next stage on a new
									// GameScreen. The Cancelled branch below makes the same
									// choice.
									if(!GameGlobal.IsTicket())
									{
										// アドオン一覧ダイアログの作成
										state = STATE.ADDONLIST;
										CreateAddon();
									}
									else
									{
										GameGlobal.NextStage();
										Swap(new GameScreen());
									}
								}
							}
							else if(PurchaseGlobal.Purchase.Result == CommonDialogResult.Cancelled)
							{	// キャンセル
								if(!GameGlobal.IsTicket())
								{
									// アドオン一覧ダイアログの作成
									state = STATE.ADDONLIST;
									CreateAddon();
								}
								else
								{
									GameGlobal.NextStage();
									Swap(new GameScreen());
								}
							}
							else
							{	// エラー
								// 購入エラーダイアログの作成
								state = STATE.PURCHASE_ERROR;
								// The purchase error dialog's button sets CHECK, so Proc requests
								// whatever product or ticket info is still incomplete before the
								// list reopens.
								CreatePurchaseError();
							}
						}
					}
					break;
				case STATE.PURCHASE_ERROR:					// 購入エラー
					// 常駐制御
					break;
				case STATE.EXIT:							// 終了
					// 常駐制御
					break;
			}
		}
		
		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw()
		{
			UISystem.Render();
		}

		/// <summary>
		/// 説明ダイアログの作成
		/// </summary>
		private void CreateInfo()
		{
			// common2 also holds the check error dialog, so whichever instance is there is
			// disposed before it is replaced.
			if(common2 != null)
			{
				common2.Dispose();
			}

			common2 = new Common2Dialog();
			if(LanguageManager.IsJapanese())
			{
				common2.SetText("アドオン案内", "フリーステージはここまで\n続きはアドオンを\n購入してお楽しみください", "戻る", "アドオン一覧");
			}
			else
			{
				common2.SetText("Add-ons Offer", "Free game stage ended.\nPlease purchase add-ons and\nenjoy the game further.", "Back", "Add-on List");
			}
			// Both handlers ignore presses while the dialog's effect is playing. Back leaves for
			// the title screen's style selection, and the list button sets CHECK, which Proc picks
			// up on a later frame.
			common2.NG.ButtonAction += delegate(object sender, TouchEventArgs e) {
				if(!common2.IsEffectPlaying)
				{
					common2.Hide();
					
					Swap(new TitleScreen(TitleScreen.STATE.STYLE));
				}
			};
			common2.OK.ButtonAction += delegate(object sender, TouchEventArgs e) {
				if(!common2.IsEffectPlaying)
				{
					common2.Hide();
					
					state = STATE.CHECK;
				}
			};
			common2.Show();
		}
		
		/// <summary>
		/// アドオン選択ダイアログの作成
		/// </summary>
		private void CreateAddon()
		{
			if(addon != null)
			{
				addon.Dispose();
			}

			// Built from PurchaseGlobal.Purchase, which CHECK has filled with product and ticket
			// info.
			addon = new AddonDialog(PurchaseGlobal.Purchase);
			if(LanguageManager.IsJapanese())
			{
				addon.SetText("アドオン一覧", "戻る", "購入");
			}
			else
			{
				addon.SetText("Add-on List", "Back", "Purchase");
			}
			addon.NG.ButtonAction += delegate(object sender, TouchEventArgs e) {
				if(!addon.IsEffectPlaying)
				{
					addon.Hide();

					Swap(new TitleScreen(TitleScreen.STATE.STYLE));
				}
			};
			addon.OK.ButtonAction += delegate(object sender, TouchEventArgs e) {
				if(!addon.IsEffectPlaying)
				{
					// cart is taken from the checked products before the dialog hides; Proc then
					// buys them in list order.
					cart = addon.GetCheckProduct();

					addon.Hide();

					state = STATE.PURCHASE;
				}
			};
			addon.Show();
		}
		
		/// <summary>
		/// チェックエラーダイアログの作成
		/// </summary>
		private void CreateCheckError()
		{
			if(common2 != null)
			{
				common2.Dispose();
			}

			common2 = new Common2Dialog();
			if(LanguageManager.IsJapanese())
			{
				common2.SetText("エラー", "購入情報の取得で\nエラーが発生しました", "戻る", "リトライ");
			}
			else
			{
				common2.SetText("ERROR", "Error has occurred when\ngetting purchase-related\ninformation.", "Back", "Retry");
			}
			common2.NG.ButtonAction += delegate(object sender, TouchEventArgs e) {
				if(!common2.IsEffectPlaying)
				{
					common2.Hide();

					state = STATE.INFO;
					CreateInfo();
				}
			};
			// Retry re-enters CHECK, where Proc requests whatever info is still incomplete; Back
			// returns to the info dialog.
			common2.OK.ButtonAction += delegate(object sender, TouchEventArgs e) {
				if(!common2.IsEffectPlaying)
				{
					common2.Hide();
					
					state = STATE.CHECK;
				}
			};
			common2.Show();
		}

		/// <summary>
		/// 購入エラーダイアログの作成
		/// </summary>
		private void CreatePurchaseError()
		{
			// common1 is the one-button dialog used only here, so this replaces only a previous
			// purchase error dialog.
			if(common1 != null)
			{
				common1.Dispose();
			}

			common1 = new Common1Dialog();
			if(LanguageManager.IsJapanese())
			{
				common1.SetText("エラー", "購入処理中に\nエラーが発生しました", "戻る");
			}
			else
			{
				common1.SetText("ERROR", "Error has occurred when\nprocessing purchase order.", "Back");
			}
			common1.OK.ButtonAction += delegate(object sender, TouchEventArgs e) {
				if(!common1.IsEffectPlaying)
				{
					common1.Hide();
					
					state = STATE.CHECK;
				}
			};
			common1.Show();
		}
		
		#region ●データ
		/// <summary>
		/// mItemInfoJa and mItemInfoEn describe the same add-on at each index, as their trailing
		/// comments show.
		/// </summary>
		public static string[] mItemInfoJa =
		{
			"OLさんの疲れを癒しましょう",				// こうやら 
			"アイドルの疲れを癒しましょう",				// ひなた
			"チャイナドレスの人の疲れを癒しましょう",	// こころ 
			"メイド喫茶店員さんの疲れを癒しましょう",	// すず 
			"看護師さんの疲れを癒しましょう",			// しずく 
		};
		public static string[] mItemInfoEn =
		{
			"Let's relax an office lady.",				// こうやら 
			"Let's relax a J-POP idol.",				// ひなた
			"Let's relax a lady in a Chinese dress.",	// こころ 
			"Let's relax a maid cafe waitress.",		// すず 
			"Let's relax a nurse.",						// しずく 
		};
		public static string[] mImageAd =
		{
			"/Application/assets/ad_03.png",
			"/Application/assets/ad_02.png",
			"/Application/assets/ad_05.png",
			"/Application/assets/ad_04.png",
			"/Application/assets/ad_01.png",
		};
		#endregion
	}
}
