/*
 * Adds a landscape view, tilt-driven rotation and touch tracking on top of BasicScreen. The
 * graphics object, stopwatch, easing managers, rotation and touch fields are static, so every
 * screen shares them, and only the first constructed screen creates them. Update reduces the
 * frame's touch list to a press position plus press and release flags before running the
 * BasicScreen state machine. Render eases rotation and scale toward the device tilt, then draws
 * the screen and, while loading, a text label.
 */
using System.Diagnostics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;

using FentaLin;
using FentaLin.Util.Easing;
using FentaLin.Device;
using FentaLin.Graphics;

using Tubo.Game;
using Tubo.Graphics;

namespace Tubo.Screen {
	public abstract class BasicGameScreen : BasicScreen {
		// グラフィックスクラス
		protected static TuboGraphics g;

		// イージングで使用するストップウォッチ
		protected static Stopwatch mStopwatch;

		// 画面の回転
		protected static Rotate mRotate;
		protected static int mRotateCount;
		protected static EasingManager mEasingR;
		protected static EasingManager mEasingS;

		// タッチされた時の移動位置を保持
		protected static int mPressX;
		protected static int mPressY;
		protected static bool mPressFlag;
		protected static bool mReleaseFlag;

		/// <summary>
		/// ゲームスクリーンのデフォルトコンストラクタ(禁止事項推奨)
		/// </summary>
		public BasicGameScreen (string name) : base (name) {
			if (g == null) {
				g = new TuboGraphics();
				// TUBO はランドスケープで良いので固定に設定
				mRotate = Rotate.RIGHT;
				g.mDalvitixGraphics.RotationZ = DalvitixMotion.GetRotationZ(0.0f, mRotate);
				// Height and Width are passed swapped because the view starts turned sideways.
				g.mDalvitixGraphics.Scale = DalvitixGraphicsContext.GetMinScale(new Vector2(TuboGraphics.Height, TuboGraphics.Width));

				// 切り替えアニメーション (ストップウォッチの生成)
				mStopwatch = new Stopwatch();
				mStopwatch.Start();
				mEasingR = new EasingManager(new Elastic());
				mEasingS = new EasingManager(new Quad());
				// Start and end are the same value, so the first frames hold the initial rotation
				// and scale until a tilt change sets a real transition.
				mEasingR.Set(g.mDalvitixGraphics.RotationZ, g.mDalvitixGraphics.RotationZ, 0, 0);
				mEasingS.Set(g.mDalvitixGraphics.Scale, g.mDalvitixGraphics.Scale, 0, 0);
			}
		}
		
		/// <summary>
		/// ゲームの更新
		/// </summary>
		public override void Update () {
			// touch counts only the one entry examined, so it ends at 0 or 1. It stays 0 when the
			// screen is not in RUN, when the list is empty, or when the first entry has another
			// status, and that clears the press state below.
			int touch = 0;
			if (IsRun) {
				// タッチイベント
				foreach (TouchData data in DalvitixFramework.Instance.TouchDataList) {
					switch (data.Status) {
					case TouchStatus.Move:
					case TouchStatus.Down:
						// カウンタを設定
						touch += 1;
						// タッチ位置の取得 (ワールド変換)
						Vector3 p = g.DalvitixGraphics.NormalizedToWorld(DalvitixGraphicsContext.ToWorld(data));
						mPressX = TuboGraphics.OffsetX + (int)p.X;
						// The world point is shifted by the offsets, with Y inverted relative to
						// X.
						mPressY = TuboGraphics.OffsetY - (int)p.Y;
						mPressFlag = true;
						break;
					case TouchStatus.Up:
						// カウンタを設定
						touch += 1;
						mPressFlag = false;
						mReleaseFlag = true;
						break;
					}
					// This break leaves the foreach, so only the first touch entry is examined
					// each frame.
					break;
				}
			}
			
			// 取得出来なかったら
			if (touch == 0) {
				// タッチ状態を解除
				mPressFlag = false;
				mReleaseFlag = false;
				
				// 座標の解除
				mPressX = 0;
				mPressY = 0;
			}
			
			base.Update();
		}

		/// <summary>
		/// 描画
		/// </summary>
		public override void Render () {
			// 傾き検出用
			Rotate rot = DalvitixMotion.GetRotate(Motion.GetData(0));
			// A differing tilt must persist for Fps/2 consecutive frames, half a second at 30 fps,
			// before a turn starts. A matching or flat reading resets the count.
			mRotateCount += 1;
			if ((rot == mRotate) || (rot == Rotate.NONE)) {
				mRotateCount = 0;
			}
			
			if (mRotateCount >= DalvitixFramework.Instance.Fps / 2) {
				bool isChange = false;
				float r = DalvitixMotion.GetRotationZ(g.mDalvitixGraphics.RotationZ, rot);
				float s = g.mDalvitixGraphics.Scale;
				// Only LEFT and RIGHT change mRotate. Upright and flipped readings compute a
				// portrait scale, but it is discarded because isChange stays false.
				switch (rot) {
				case Rotate.NONE:
					isChange = false;
					break;
				case Rotate.BASIC:
				case Rotate.VFLIP:
					isChange = false;
					s = DalvitixGraphicsContext.GetMinScale(new Vector2(TuboGraphics.Width, TuboGraphics.Height));
					break;
				case Rotate.LEFT:
				case Rotate.RIGHT:
					isChange = true;
					s = DalvitixGraphicsContext.GetMinScale(new Vector2(TuboGraphics.Height, TuboGraphics.Width));
					break;
				}
				
				if (isChange) {
					mRotate = rot;
					long current = mStopwatch.ElapsedTicks;
					// Rotation eases over one second (Stopwatch.Frequency ticks), and scale eases
					// over a quarter second.
					mEasingR.Set(g.mDalvitixGraphics.RotationZ, r, current, current + Stopwatch.Frequency);
					mEasingS.Set(g.mDalvitixGraphics.Scale, s, current, current + Stopwatch.Frequency / 4);
				}
			}
			
			// アニメーションの設定
			g.mDalvitixGraphics.RotationZ = mEasingR.Out(mStopwatch.ElapsedTicks);
			g.mDalvitixGraphics.Scale     = mEasingS.Out(mStopwatch.ElapsedTicks);
			
			// ゲーム本中の描画
			base.Render();
			
			// ロード中画像の描画
			if (IsLoading) {
				g.setColor(0xffffffff);
				g.setFontSize(20);
				g.drawString("NowLoading", 0, TuboGraphics.Height);
			}
		}
	}
}
