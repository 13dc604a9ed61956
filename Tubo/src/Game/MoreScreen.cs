/*
 * Shows a tip screen between stages. The constructor keeps only the stage entries from
 * GameGlobal.Data that carry a tip. Draw renders the background and, for each kept entry, a marker
 * and a panel with that tip's title and text in the current language. Proc leaves the screen on a
 * touch release, going to the results, the purchase screen or the next stage. Dispose hands back
 * one reference for each image name it used to the resource manager.
 */
using System;
using System.Collections.Generic;

using Sce.PlayStation;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.UI;

using Tubo.Graphics;
using Tubo.IO.Resource;
using Tubo.Purchase;
using Tubo.Screen;
using Tubo.Util;

namespace Tubo.Game
{
	public class MoreScreen : BasicGameScreen
	{
		private string[] mGameImage;
		
		private IList<int[]> mData;
		
		public MoreScreen()
		:base("more")
		{
			mGameImage = GameGlobal.File;
			
			// mData holds references to the same arrays as GameGlobal.Data, filtered once here
			// rather than on every Draw.
			mData = new List<int[]>();
			foreach (int[] data in GameGlobal.Data)
			{
				// Only entries whose SPECIAL field is not -1 carry a tip; that field is a one-based
				// index into the tip tables.
				if (data[(int)GameScreen.TuboData.SPECIAL] != -1)
				{
					mData.Add(data);
				}
			}
		}
		
		/// <summary>
		/// Each Dispose call drops one reference count in the manager, so an image shared with
		/// another screen is only freed when its last holder lets it go.
		/// </summary>
		public override void Dispose()
		{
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
	
		public override void Setup()
		{
		}
		
		/// <summary>
		/// The order of the checks matters: the last stage goes to the results even without a
		/// ticket. NextStage runs before the new GameScreen is constructed.
		/// </summary>
		public override void Proc()
		{
			if (mReleaseFlag)
			{
				if (GameGlobal.IsLastStage())
				{
					Swap(new ResultScreen());
				}
				else if (!GameGlobal.IsTicket())
				{
					Swap(new PurchaseScreen());
				}
				else
				{
					GameGlobal.NextStage();
					Swap(new GameScreen());
				}
			}
		}
		
		public override void Draw()
		{
			g.drawBitmap(mManager.GetImage(mGameImage[0]), 0, 0);
			
			foreach (int[] data in mData)
			{
				int x = data[(int)GameScreen.TuboData.XPOS];
				int y = data[(int)GameScreen.TuboData.YPOS];
				
				g.drawBitmapCenter(mManager.GetImage(GameScreen.mImageGame[6]), x, y);
				// A DIR field of 0 places the tip panel below the marker, any other value places it
				// 76 pixels above.
				if (data[(int)GameScreen.TuboData.DIR] == 0)
				{
					y += 12;
				}
				else
				{
					y -= 76;
				}
				// SPECIAL is one-based, so SPECIAL 3 reads row 2 of the tip table; entries with -1
				// were dropped in the constructor.
				int idx = data[(int)GameScreen.TuboData.SPECIAL]-1;
				
				string title, info;
				if (LanguageManager.IsJapanese())
				{
					title = GameGlobal.InfoJa[idx][0];
					info = GameGlobal.InfoJa[idx][1];
				}
				else
				{
					title = GameGlobal.InfoEn[idx][0];
					info = GameGlobal.InfoEn[idx][1];
				}
				
				g.drawBitmap(mManager.GetImage(GameScreen.mImageCom[1]), 0, y);
				
				g.setColor(0xffffffff);
				g.setFontSize(20);
				g.drawString(title, 140, y+26);
				g.setFontSize(14);
				
				if (info.IndexOf("<br>") == -1)
				{
					g.drawString(info, 20, 55+y);
				}
				else
				{
					string[] details = info.Split(new string[] {"<br>"}, StringSplitOptions.RemoveEmptyEntries);
					
					g.drawString(details[0], 20, 55+y-7);
					g.drawString(details[1], 20, 55+y+7);
				}
			}
		}
	}
}
