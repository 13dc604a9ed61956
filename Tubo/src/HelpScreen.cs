/*
 * Shows one full-screen help image chosen by the system language and leaves on a touch release. In
 * NEWGAME mode it replaces itself with a new GameScreen, and in HELP mode it pops back to the
 * screen that pushed it. Entry requests the image through mReader, Draw fetches it from mManager,
 * and Dispose releases it.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Input;
using FentaLin;
using Tubo.Screen;
using Tubo.Game;

namespace Tubo
{
	public class HelpScreen : BasicGameScreen
	{
		public enum MODE
		{
			NEWGAME = 0,
			HELP = 1,
		}
		
		private readonly int mLanguage;
		private readonly MODE mMode;
		/// <summary>
		/// Row index is mLanguage (0 Japanese, 1 other); Entry and Dispose walk the whole row while
		/// Draw uses only its first path.
		/// </summary>
		private string[][] mImageHelp  = new string[][]
		{
			new string[]
			{
				"/Application/res/image/help/help_455.png",
			},
			new string[]
			{
				"/Application/res/image/help/help_455_e.png",
			},
		};
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public HelpScreen(MODE mode) : base("help")
		{
			if(LanguageManager.IsJapanese())
			{
				mLanguage = 0;
			}
			else
			{
				mLanguage = 1;
			}
			mMode = mode;
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public override void Dispose()
		{
			foreach(var v in mImageHelp[mLanguage])
			{
				mManager.Dispose(v);
			}
		}
		
		/// <summary>
		/// 前処理
		/// </summary>
		public override void Entry()
		{
			foreach(var v in mImageHelp[mLanguage])
			{
				mReader.Request(v);
			}
		}
		
		/// <summary>
		/// 処理の更新
		/// </summary>
		public override void Proc()
		{
			if(mReleaseFlag)
			{
				if(mMode == MODE.NEWGAME)
				{
					Swap(new GameScreen());
				}
				if(mMode == MODE.HELP)
				{
					Pop();
				}
			}
		}
		
		/// <summary>
		/// 描画処理
		/// </summary>
		public override void Draw()
		{
			g.drawBitmap(mManager.GetImage(mImageHelp[mLanguage][0]), 0, 0);
		}
	}
}
