/*
 * Shows the final result: a rank picture chosen from the score, the score as five sprite digits,
 * the stage count, and an exit button. Entry must run before Draw, because it picks the rank row,
 * sets mRank and mName, and queues the rank and result images on mReader. Proc tracks the exit
 * button and returns to the title screen on release. Dispose hands back one reference for each
 * image name used.
 */
using Sce.PlayStation;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;

using Tubo.Graphics;
using Tubo.IO.Resource;
using Tubo.Screen;
using Tubo.Util;

namespace Tubo.Game
{
	public class ResultScreen : BasicGameScreen
	{
		public static string[] mImageResult = 
		{
			"/Application/res/image/result/bg_result.png",
			"/Application/res/image/result/img_rank.png",
			"/Application/res/image/result/img_score.png",
			"/Application/res/image/result/num_rank.png",
			"/Application/res/image/result/num_score.png",
			"/Application/res/image/result/btn_exit_00.png",
			"/Application/res/image/result/btn_exit_01.png",
		};

		private int mRank;
		private string mName;
		private string[] mGameImage;
		
		/// <summary>
		/// Holds 0 or 1, an offset from index 5 of mImageResult that picks the normal or the
		/// pressed exit button image.
		/// </summary>
		private int[] mPressOfs = new int[1];

		/// <summary>
		/// The exit button's area in screen coordinates, used both for hit testing and as its draw
		/// position.
		/// </summary>
		private Rectangle mButton = new Rectangle(100, 414, 120, 40);
		public ResultScreen()
		:base("result")
		{
			mGameImage = GameGlobal.File;
		}
		
		public override void Dispose()
		{
			foreach (string name in mImageResult)
			{
				mManager.Dispose(name);
			}
			mManager.Dispose(mName);
			foreach (string name in mGameImage)
			{
				mManager.Dispose(name);
			}
			foreach (string name in GameScreen.mImageGame)
			{
				mManager.Dispose(name);
			}
			foreach (string name in GameScreen.mImageCom)
			{
				mManager.Dispose(name);
			}
		}
		
		/// <summary>
		/// Scans GameGlobal.Rank in table order, and the first row whose threshold in rank[0] is at
		/// most the score wins. mRank ends as that row's zero-based index. With thresholds 5000,
		/// 3000, 1000 and a score of 3500, row 0 fails, so mRank becomes 1, and row 1 matches.
		/// </summary>
		public override void Entry()
		{
			mRank = 0;
			foreach (string[] rank in GameGlobal.Rank)
			{
				if (int.Parse(rank[0]) <= GameGlobal.Score)
				{
					mName = GameGlobal.ToPrimaryFullPath(rank[1]);
					break;
				}
				mRank++;
			}
			
			mReader.Request(mName);
			foreach (string name in mImageResult)
			{
				mReader.Request(name);
			}
		}
	
		public override void Setup()
		{
		}
	
		/// <summary>
		/// mPressOfs is reset every frame, so the button looks pressed only while the touch is
		/// inside it; the release also only counts inside it.
		/// </summary>
		public override void Proc()
		{
			mPressOfs[0] = 0;
			if (mPressFlag || mReleaseFlag)
			{
				if (Detection.RectContains(mButton, new Vector2(mPressX, mPressY)))
				{
					mPressOfs[0] = 1;
					if (mReleaseFlag)
					{
						Swap(new TitleScreen(TitleScreen.STATE.STYLE));
					}
				}
			}
		}
	
		public override void Draw()
		{
			// Splits the score into five decimal digits, least significant first: 1234 gives
			// 4,3,2,1,0. Digits above the fifth are dropped.
			int[] tenDigit = new int[5];
			int curScore = GameGlobal.Score;
			for (int i = 0; i < 5; i++)
			{
				tenDigit[i] = curScore % 10;
				curScore /= 10;
			}
			
			g.setColor(0xff000000);
			g.fillRect(0, 0, TuboGraphics.Width, TuboGraphics.Height);
			g.setColor(0xffffffff);

			g.drawBitmap(mManager.GetImage(mImageResult[0]), 0, 0);
			g.drawBitmap(mManager.GetImage(mName), 0, 93);
			g.drawBitmap(mManager.GetImage(mImageResult[1]), 8, 10);
			g.drawBitmap(mManager.GetImage(mImageResult[2]), 150, 10);
			g.drawBitmap(mManager.GetImage(mImageResult[5+mPressOfs[0]]), (int)mButton.X, (int)mButton.Y);

			// The rank image is a horizontal strip of 96-pixel frames; frame mRank starts at
			// source x 96*mRank.
			g.drawClipBitmap(mManager.GetImage(mImageResult[3]), 48, -3, 96*mRank, 0, 96, 96);
			for (int i = 0; i < 5; i++)
			{
				// Digit i goes to x 284-32*i, so the ones digit is rightmost. Its 32x40 glyph
				// starts at source x 32*digit, so a 4 is taken from x 128.
				g.drawClipBitmap(mManager.GetImage(mImageResult[4]), 284-32*i, 40, 32*tenDigit[i],0, 32, 40);
			}
			
			g.setColor(0xffffffff);
			g.setFontSize(20);
			// On the last stage the count reads StageMax/StageMax instead of showing Stage.
			if (GameGlobal.IsLastStage())
			{
				g.drawString(GameGlobal.StageMax + "/" + GameGlobal.StageMax, 260, 438);
			}
			else
			{
				g.drawString(GameGlobal.Stage + "/" + GameGlobal.StageMax, 260, 438);
			}
		}
	}
}
