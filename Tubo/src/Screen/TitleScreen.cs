/*
 * Runs the title menu in two states handled and drawn by the same screen: TOP, with game, movie
 * and web buttons, and STYLE, with six character buttons plus help and back. Each frame Proc
 * clears mPress, then the handler for the current state tests the touch position against that
 * state's rectangles, marking a touched button and acting on release. Draw then picks each
 * button's normal or pressed image from mPress. Entry requests all title images for the current
 * language and Dispose releases them.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using FentaLin;
using Tubo.Game;
using Tubo.Audio;
using Tubo.Util;
using Tubo.UI;

namespace Tubo.Screen
{
	public class TitleScreen : BasicGameScreen
	{
		public enum STATE
		{
			TOP = 0,
			STYLE = 1,
		}

		private readonly int mLanguage;
		/// <summary>
		/// Row is mLanguage; element 0 is the TOP background, and element 1 is the STYLE background
		/// shared by both languages.
		/// </summary>
		private string[][] mImageTitle = new string[][]
		{
			new string[]
			{
				"/Application/res/image/title/bg_title.png",
				"/Application/res/image/title/bg_title_n.png",
			},
			new string[]
			{
				"/Application/res/image/title/bg_title_e.png",
				"/Application/res/image/title/bg_title_n.png",
			},
		};
		
		/// <summary>
		/// Button rectangles for TOP; Draw uses their X and Y as image positions and ProcTop uses
		/// them as hit areas, so moving one moves both.
		/// </summary>
		private Rectangle[] mRectTop =
		{
			new Rectangle(026, 220, 120, 040),
			new Rectangle(026, 286, 120, 040),
			new Rectangle(026, 352, 120, 040),
		};
		
		/// <summary>
		/// Two images per button, normal then pressed, so button i draws index i * 2 + mPress[i];
		/// for example, a pressed movie button (i = 1) draws index 3.
		/// </summary>
		private string[] mImageTop = new string[]
		{
			"/Application/res/image/title/btn_game00.png",
			"/Application/res/image/title/btn_game01.png",
			"/Application/res/image/title/btn_movie00.png",
			"/Application/res/image/title/btn_movie01.png",
			"/Application/res/image/title/btn_web00.png",
			"/Application/res/image/title/btn_web01.png",
		};
		
		/// <summary>
		/// Indices 0 to 5 are character buttons matching mNameStyle, 6 is help and 7 is back; the
		/// length of 8 matches mPress and half the length of mImageStyle.
		/// </summary>
		private Rectangle[] mRectStyle =
		{
			new Rectangle(017, 047, 205, 050),
			new Rectangle(017, 107, 205, 050),
			new Rectangle(017, 167, 205, 050),
			new Rectangle(017, 227, 205, 050),
			new Rectangle(017, 287, 205, 050),
			new Rectangle(017, 347, 205, 050),
			new Rectangle(224, 409, 040, 040),
			new Rectangle(274, 409, 040, 040),
		};
		
		private string[] mImageStyle = new string[]
		{
			"/Application/res/image/title/btn_original00.png",
			"/Application/res/image/title/btn_original01.png",
			"/Application/res/image/title/btn_office00.png",
			"/Application/res/image/title/btn_office01.png",
			"/Application/res/image/title/btn_jpop00.png",
			"/Application/res/image/title/btn_jpop01.png",
			"/Application/res/image/title/btn_china00.png",
			"/Application/res/image/title/btn_china01.png",
			"/Application/res/image/title/btn_meid00.png",
			"/Application/res/image/title/btn_meid01.png",
			"/Application/res/image/title/btn_nurse00.png",
			"/Application/res/image/title/btn_nurse01.png",
			"/Application/res/image/title/btn_help00.png",
			"/Application/res/image/title/btn_help01.png",
			"/Application/res/image/title/btn_back00.png",
			"/Application/res/image/title/btn_back01.png",
		};
		/// <summary>
		/// Passed to GameGlobal.NewGame for the character button at the same index; its six entries
		/// bound the loop in ProcStyle.
		/// </summary>
		private string[] mNameStyle =
		{
			"GAL000", 
			"GAL003", 
			"GAL002", 
			"GAL005", 
			"GAL004", 
			"GAL001", 
		};

		/// <summary>
		/// Per-button pressed flag, 0 or 1, used as an offset into the image arrays; sized 8 for
		/// STYLE, while TOP uses the first 3.
		/// </summary>
		private int[] mPress = new int[8];
		private STATE mState;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TitleScreen(STATE state) : base("title")
		{
			if(LanguageManager.IsJapanese())
			{
				mLanguage = 0;
			}
			else
			{
				mLanguage = 1;
			}
			mState = state;
		}
		
		/// <summary>
		/// 破棄
		/// </summary>
		public override void Dispose()
		{
			foreach(var v in mImageStyle)
			{
				mManager.Dispose(v);
			}

			foreach(var v in mImageTop)
			{
				mManager.Dispose(v);
			}
			
			foreach(var v in mImageTitle[mLanguage])
			{
				mManager.Dispose(v);
			}
		}
		
		/// <summary>
		/// 前処理
		/// </summary>
		public override void Entry()
		{
			foreach(var v in mImageTitle[mLanguage])
			{
				mReader.Request(v);
			}

			foreach(var v in mImageTop)
			{
				mReader.Request(v);
			}

			foreach(var v in mImageStyle)
			{
				mReader.Request(v);
			}
		}
		
		/// <summary>
		/// 処理
		/// </summary>
		public override void Proc()
		{
			// クリア
			PressClear();

			// mPress was cleared just before this, so a button shows as pressed only while this
			// frame's touch is inside it.
			switch(mState)
			{
				case STATE.TOP:					// トップ
					ProcTop();
					break;
				case STATE.STYLE:				// スタイル
					ProcStyle();
					break;
			}
		}
		
		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw()
		{
			switch(mState)
			{
				case STATE.TOP:					// トップ
					g.drawBitmap(mManager.GetImage(mImageTitle[mLanguage][0]), 0, 0);
					for(int i = 0; i < mRectTop.Length; i ++)
					{
						g.drawBitmap(mManager.GetImage(mImageTop[i * 2 + mPress[i]]),
							(int)(mRectTop[i].X), (int)(mRectTop[i].Y));
					}
					break;
				case STATE.STYLE:				// スタイル
					g.drawBitmap(mManager.GetImage(mImageTitle[mLanguage][1]), 0, 0);
					for(int i = 0; i < mRectStyle.Length; i ++)
					{
						g.drawBitmap(mManager.GetImage(mImageStyle[i * 2 + mPress[i]]),
							(int)(mRectStyle[i].X), (int)(mRectStyle[i].Y));
					}
					break;
			}
		}

		/// <summary>
		/// 押下情報のクリア
		/// </summary>
		private void PressClear()
		{
			for(int i = 0; i < mPress.Length; i ++)
			{
				mPress[i] = 0;
			}
		}

		/// <summary>
		/// トップ情報の制御
		/// </summary>
		private void ProcTop()
		{
			// タッチ入力
			if(mPressFlag || mReleaseFlag)
			{
				// mPressX and mPressY are tested on both press and release frames: a press inside
				// a button only highlights it, and a release inside it acts.
				if(Detection.RectContains(mRectTop[0], new Vector2(mPressX, mPressY)))
				{	// ゲームスタートボタン
					mPress[0] = 1;
					if(mReleaseFlag)
					{
						// Clearing mPress after the switch keeps index 0 from showing as pressed
						// under the new state's images.
						mState = STATE.STYLE;
						PressClear();
					}
				}

				if(Detection.RectContains(mRectTop[1], new Vector2(mPressX, mPressY)))
				{	// ムービーボタン
					mPress[1] = 1;
					if(mReleaseFlag)
					{
						// Opens the URL through the system shell browser action; the screen stays
						// in TOP.
						Sce.PlayStation.Core.Environment.Shell.Action shell = Sce.PlayStation.Core.Environment.Shell.Action.BrowserAction(GameParam.MOVIE_URL);
						Sce.PlayStation.Core.Environment.Shell.Execute( ref shell );
			
						PressClear();
					}
				}

				if(Detection.RectContains(mRectTop[2], new Vector2(mPressX, mPressY)))
				{	// リンクボタン
					mPress[2] = 1;
					if(mReleaseFlag)
					{
						Sce.PlayStation.Core.Environment.Shell.Action shell = Sce.PlayStation.Core.Environment.Shell.Action.BrowserAction(GameParam.WEBTO_URL);
						Sce.PlayStation.Core.Environment.Shell.Execute( ref shell );
			
						PressClear();
					}
				}
			}
		}
		
		/// <summary>
		/// スタイル情報の制御
		/// </summary>
		private void ProcStyle()
		{
			// タッチ入力
			if(mPressFlag || mReleaseFlag)
			{
				for(int i = 0; i < mNameStyle.Length; i ++)
				{
					if(Detection.RectContains(mRectStyle[i], new Vector2(mPressX, mPressY)))
					{	// キャラクターボタン
						mPress[i] = 1;
						if(mReleaseFlag)
						{
							// While mIsFirst is set, a character pick first shows the help screen
							// in NEWGAME mode, which swaps to GameScreen on its own release;
							// otherwise the pick goes straight to GameScreen.
							if(GameGlobal.Instance.mIsFirst)
							{
								GameGlobal.Instance.mIsFirst = false;
								Swap(new HelpScreen(HelpScreen.MODE.NEWGAME));
							}
							else
							{
								Swap(new GameScreen());
							}
							// Runs after Swap is called, with the name at the touched button's
							// index; for example, button 1 passes GAL003.
							GameGlobal.NewGame(mNameStyle[i]);
							
							PressClear();
						}
					}
				}
				
				if(Detection.RectContains(mRectStyle[6], new Vector2(mPressX, mPressY)))
				{	// ヘルプボタン
					mPress[6] = 1;
					if(mReleaseFlag)
					{
						// Opening help by hand also clears mIsFirst, so a later pick skips the
						// help screen; Push keeps this screen, and HELP mode pops back to it.
						GameGlobal.Instance.mIsFirst = false;
						Push(new HelpScreen(HelpScreen.MODE.HELP));
						
						PressClear();
					}
				}
							
				if(Detection.RectContains(mRectStyle[7], new Vector2(mPressX, mPressY)))
				{	// 戻るボタン
					mPress[7] = 1;
					if(mReleaseFlag)
					{
						// Back only returns to TOP within this screen; no screen change happens.
						mState = STATE.TOP;

						PressClear();
					}
				}
			}
		}
	}
}
