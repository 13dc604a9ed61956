/*
 * Shows a logo for about 90 frames, or until a touch release, then replaces itself with the title
 * screen in its TOP state. Setup queues the logo image and every sound file and starts the read,
 * and Proc counts frames only while IsRun holds.
 */
using Sce.PlayStation.Core;
using Tubo.Audio;
using Tubo.Game;

namespace Tubo.Screen
{
	public class LogoScreen : BasicGameScreen
	{
		private int mCount;
		private string[] mImageLogo = new string[]
		{
			"/Application/res/image/logo/bg_cyvalix.png",
		};
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LogoScreen() : base("logo")
		{
			mCount = 0;
		}
				
		/// <summary>
		/// 破棄
		/// </summary>
		public override void Dispose()
		{
			foreach(var v in mImageLogo)
			{
				mManager.Dispose(v);
			}
		}
		
		/// <summary>
		/// 前処理
		/// </summary>
		public override void Setup()
		{
			foreach(var v in mImageLogo)
			{
				mReader.Request(v);
			}

			foreach(var v in Sound.mSoundFile)
			{
				mReader.Request(v);
			}
			
			mReader.Read(0);
		}

		/// <summary>
		/// 処理
		/// </summary>
		public override void Proc()
		{
			if(IsRun)
			{
				mCount ++;
				// The count passes 90 on the 91st running frame; a release ends the wait early.
				if(90 < mCount || mReleaseFlag)
				{
					Swap(new TitleScreen(TitleScreen.STATE.TOP));
				}
			}
		}
		
		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw()
		{
			g.drawBitmap(mManager.GetImage(mImageLogo[0]), 0, 0);
		}
	}
}
