/*
 * Drives every screen through a frame-counted lifecycle: Entry, loading through the shared
 * ResourceReader, fade-in, running, fade-out, then a hand-off to another screen. Swap, Push and
 * Pop only mark the screen for fade-out and record the target; the exchange in the framework list
 * happens in Update once the fade finishes. Screens link to each other through mBackScreen and
 * mNextScreen, and Disconnect drops a link once the linked screen reaches REMOVE. The
 * ResourceManager and ResourceReader are static and are created by the first screen constructed.
 */
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;

using FentaLin;
using FentaLin.Util;
using FentaLin.Screen;
using FentaLin.Device;
using FentaLin.Graphics;

using Tubo.IO.Resource;
using Tubo.Graphics;

namespace Tubo.Screen {
	public abstract class BasicScreen : AbstractScreen {
		// スクリーン状態の定義
		private enum STATE {
			NONE = 0,
			REQUEST,
			LOADING,
			FADEIN,
			RUN,
			FADEOUT,
			SLEEP,
			REMOVE
		}

		// ------------------------------------------------------------

		// フェードで切り替える状態の定義
		private enum CHANGE {
			NONE = 0,
			SWAP,
			PUSH,
			POP
		}

		// ------------------------------------------------------------

		// 現在のスクリーンの状態を設定、保持
		private STATE mState;
		/// <summary>
		/// Assigning through State restarts the fade counter. With mCountMax 15, a fade ends on the
		/// 16th Update, when mCount reaches 16. The NONE-to-LOADING step and POP write mState
		/// directly and so skip this reset.
		/// </summary>
		private STATE State {
			set {
				mState = value;
				mCount = 0;
				mCountMax = 15;
			}
		}

		// 現在のフェードで切り替える状態を設定、保持
		private CHANGE mChange;

		// 遷移先のスクリーンのポインタを保持
		private BasicScreen mBackScreen;
		private BasicScreen mNextScreen;

		// 自身のカウントを保持
		private int mCount;
		private int mCountMax;

		// ロゴ画面以外の共有資源
		protected static ResourceManager mManager;
		protected static ResourceReader mReader;

		// ------------------------------------------------------------

		/// <summary>
		/// ゲームを走らさせているかのプロパティ
		/// </summary>
		protected bool IsRun {
			get { return mState == STATE.RUN; }
		}

		/// <summary>
		/// ローディング中かのプロパティ
		/// </summary>
		protected bool IsLoading {
			get { return mState == STATE.LOADING; }
		}

		// ------------------------------------------------------------

		/// <summary>
		/// スクリーンのデフォルトコンストラクタ(禁止事項推奨)
		/// </summary>
		public BasicScreen (string name) : base (name) {
			mBackScreen = null;
			mNextScreen = null;
			mState = STATE.NONE;
			mChange = CHANGE.NONE;
			
			if (mManager == null) {
				mManager = ResourceManager.CreateInstance();
				mReader = ResourceReader.CreateInstance();
			
				mReader.Setup(mManager);
			}
		}

		// ------------------------------------------------------------

		/// <summary>
		/// ローディング時の進入前メソッド
		/// ・ローディング画像の生成はこの段階行う
		/// </summary>
		public virtual void Entry() {
		}

		/// <summary>
		/// 開始時の初期設定メソッド
		/// </summary>
		public virtual void Setup() {
		}
		
		/// <summary>
		/// ゲームの処理
		/// </summary>
		public virtual void Proc() {
		}

		/// <summary>
		/// ゲームの描画
		/// </summary>
		public virtual void Draw() {
		}

		/// <summary>
		/// 自身のスクリーンのポインタを解除
		/// </summary>
		private void Disconnect() {
			// Only links to screens in REMOVE are cleared, so a sleeping screen stays linked and
			// can be popped back to.
			if (mBackScreen != null ) {
				if (mBackScreen.mState == STATE.REMOVE) {
					Debug.Log("Tubo.Screen.BasicScreen.Disconnect: Release mBackScreen.Name=" + mBackScreen.Name);
					mBackScreen = null;
				}
			}

			if (mNextScreen != null ) {
				if (mNextScreen.mState == STATE.REMOVE) {
					Debug.Log("Tubo.Screen.BasicScreen.Disconnect: Release mNextScreen.Name=" + mNextScreen.Name);
					mNextScreen = null;
				}
			}
		}
		
		/// <summary>
		/// ゲームの更新
		/// </summary>
		public override void Update() {
			// 経過時間
			mCount += 1;

			switch (mState) {
			case STATE.NONE:		// 初期状態
				Entry();
				mState = STATE.LOADING;
				break;
			case STATE.LOADING:		// ロード中
				Disconnect();
				// The screen stays in LOADING until Read(0) returns -1, then runs Setup and one
				// Proc before fading in.
				if (mReader.Read(0) == -1) {
					Setup();
					Proc();
					State = STATE.FADEIN;
				}
				break;
			case STATE.FADEIN:		// フェードイン
				// 前の呼び出し先から復帰 popの場合はここに飛ぶ
				Disconnect();
				Proc();
				if (mCount > mCountMax) {
					State = STATE.RUN;
				}
				break;
			case STATE.RUN:			// プレイ中
				Proc();
				break;
			case STATE.FADEOUT:		// フェードアウト
				Proc();
				if (mCount > mCountMax) {
					switch (mChange) {
					case CHANGE.SWAP:
						// 削除
						Dispose();
						State = STATE.REMOVE;

						// 新しいスクリーンの実行とリストに追加
						DalvitixFramework.Instance.List.AddPrev(this, mNextScreen);
						DalvitixFramework.Instance.List.Remove(this);

						// ロードから始める
						mNextScreen.Entry();
						// Entry is called here because the next screen starts at LOADING and skips
						// the NONE state that would otherwise call it.
						mNextScreen.State = STATE.LOADING;
						break;
					// The pushing screen is not disposed. It stays referenced as the next screen's
					// mBackScreen, so a later Pop can return to it.
					case CHANGE.PUSH:
						// フェードアウトのみ
						State = STATE.SLEEP;

						// 新しいスクリーンの実行とリストに追加
						DalvitixFramework.Instance.List.AddPrev(this, mNextScreen);
						DalvitixFramework.Instance.List.Remove(this);

						// ロードから始める
						mNextScreen.Entry();
						mNextScreen.State = STATE.LOADING;
						break;
					// The back screen resumes at FADEIN without Entry or loading, since Push only
					// put it to SLEEP. Its Disconnect then drops its mNextScreen link, because
					// this screen is now REMOVE.
					case CHANGE.POP:
						// 削除
						Dispose();
						mState = STATE.REMOVE;

						// 前のスクリーンの実行とリストに追加
						DalvitixFramework.Instance.List.AddPrev(this, mBackScreen);
						DalvitixFramework.Instance.List.Remove(this);

						// 前の呼び出し先から復帰
						mBackScreen.State = STATE.FADEIN;
						break;
					}
				}
				break;
			}
		}
		
		/// <summary>
		/// ゲームの再描画
		/// </summary>
		public override void Render() {
			// A fresh DalvitixGraphics is made each frame and disposed at the end. NONE, SLEEP and
			// REMOVE draw nothing.
			DalvitixGraphics g  = new DalvitixGraphics();
			switch (mState) {
			case STATE.LOADING:	// ロード中
				g.SetColor(0xff000000);
				g.DrawPolygon(0, 0, DalvitixGraphicsContext.Width, DalvitixGraphicsContext.Height,
					0.0f, DalvitixAnchor.HV);
				break;
			case STATE.FADEIN:	// フェードインの描画
				Draw();
				// The overlay's first color argument falls from 255 at mCount 0 to 0 at mCount 15;
				// mCount 5 gives 255*10/15 = 170.
				g.SetColor((255 * (mCountMax - mCount) / mCountMax), 0);
				g.DrawPolygon(0, 0, DalvitixGraphicsContext.Width, DalvitixGraphicsContext.Height, 
					0.0f, DalvitixAnchor.HV);
				break;
			case STATE.RUN:		// スクリーンの描画
				Draw();
				break;
			case STATE.FADEOUT:	// フェードアウトの描画
				Draw();
				// The overlay value rises instead: mCount 5 gives 255*5/15 = 85.
				g.SetColor((255 * mCount / mCountMax), 0);
				g.DrawPolygon(0, 0, DalvitixGraphicsContext.Width, DalvitixGraphicsContext.Height,
					0.0f, DalvitixAnchor.HV);
				break;
			}
			g.Dispose();
		}

		/// <summary>
		/// スワップメソッド
		/// </summary>
		/// <param name="next">遷移先スクリーンのポインタ</param>
		public void Swap(BasicScreen next) {
			Debug.Log("Tubo.Screen.BasicScreen.Swap: Name=" + next.Name);
			State = STATE.FADEOUT;
			mChange     = CHANGE.SWAP;
			mNextScreen = next;
			// This screen is removed, so the next one takes its back link and Pops to where this
			// one would have.
			mNextScreen.mBackScreen = mBackScreen;
		}
		
		/// <summary>
		/// プッシュメソッド
		/// </summary>
		/// <param name="next">遷移先スクリーンのポインタ</param>
		public void Push(BasicScreen next) {
			Debug.Log("Tubo.Screen.BasicScreen.Push: Name=" + next.Name);
			State = STATE.FADEOUT;
			mChange     = CHANGE.PUSH;
			mNextScreen = next;
			// Linking the pushed screen back to this one is what lets it Pop back here.
			mNextScreen.mBackScreen = this;
		}

		/// <summary>
		/// ポップメソッド (禁止事項推奨)
		/// </summary>
		public void Pop() {
			// 最初の Screen では問題が起こるため
			if (mBackScreen != null) {
				Debug.Log("Tubo.Screen.BasicScreen.Pop: Name=" + mBackScreen.Name);
				// Without a back screen nothing changes, so Pop leaves the screen running.
				State  = STATE.FADEOUT;
				mChange = CHANGE.POP;
			}
		}
	}
}
