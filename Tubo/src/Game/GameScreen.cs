/*
 * Runs one play session of the touch game. Entry queues every image, Setup resets the per-session
 * state and starts the looping BGM, and Draw, called once per frame, both advances and renders the
 * game. Draw is a state machine over GameStep: a 3-2-1 countdown, then a start banner, then PLAY,
 * then a NEXT_STAGE or TIMEUP banner that swaps to MoreScreen or ResultScreen after 60 calls. In
 * PLAY, twelve slots described by GameGlobal.Data rows are spawned at random, tracked in tubo_ctr,
 * hit-tested against mPressX/mPressY, held for points and time, and faded out. Score, Timer and
 * Stage live in GameGlobal and are read and written here.
 */
namespace Tubo.Game {

	using System;
	using Tubo.Audio;
	using Tubo.Graphics;
	using Tubo.Screen;
	using FentaLin.Graphics;

	/// <summary>
	/// ゲーム画面
	/// </summary>
	public class GameScreen : BasicGameScreen {

		// 画像
		public static string[] mImageGame = {
			"/Application/res/image/game/point.png",			// 得点
			"/Application/res/image/game/time_circle.png",		// 時間
			"/Application/res/image/game/touch.png",			// タッチ
			"/Application/res/image/game/touch_circle.png",	// タッチ
			"/Application/res/image/game/vanish.png",			// 消滅
			"/Application/res/image/game/clear.png",			// クリア
			"/Application/res/image/game/point_y.png",			// 得点
			"/Application/res/image/game/time_circle_y.png",	// 時間
		};

		// 画像
		public static string[] mImageCom = {
			"/Application/res/image/game/img_upper.png",		// 表示部
			"/Application/res/image/game/img_lower.png",		// メッセージ部
			"/Application/res/image/game/img_message.png",		// メッセージ部
			"/Application/res/image/game/img_time.png",		// タイムメッセージ
			"/Application/res/image/game/img_score.png",		// スコアメッセージ
			"/Application/res/image/game/msg_start.png",		// スタート時メッセージ
			"/Application/res/image/game/msg_nextstage.png",	// ステージクリア時メッセージ
			"/Application/res/image/game/msg_timeup.png",		// タイムアップ時メッセージ
			"/Application/res/image/game/num_common_00.png",	// 数字
			"/Application/res/image/game/num_common_01.png",	// 数字
			"/Application/res/image/game/num_time_00.png",		// 数字
			"/Application/res/image/game/num_time_01.png",		// 数字
		};

		// サウンド
		private Sound mSoundBgm;			// BGM
		/// <summary>
		/// Se1 plays the touch sound and the time-up and clear jingles; Se2 plays only the
		/// five-second warning.
		/// </summary>
		private Sound mSoundSe1;			// SE
		private Sound mSoundSe2;			// SE
		private Sound mSoundVoice;			// Voice
		
		// ゲーム　ステップ
		public enum GameStep {
			/// <summary>
			/// START must directly follow START_WAIT, because the countdown advances with
			/// mGameStep++ rather than by naming the step.
			/// </summary>
			START_WAIT,
			START,
			PLAY,
			NEXT_STAGE,
			TIMEUP,
		};
		
		// ツボ位置
		public enum TuboData {
			/// <summary>
			/// Column indexes into each GameGlobal.Data[i] row, one row per slot 0-11. FRAME is the
			/// length of the appear-and-shrink phase and HIT_TIME the longest hold. POINT is the
			/// base score, scaled by the point tables. ADD_TIME is added to Timer when a hold
			/// completes. SPECIAL is -1 for none, otherwise a 1-based row of InfoJa/InfoEn.
			/// </summary>
			XPOS = 0,	// X位置
			YPOS = 1,	// Y位置
			FRAME = 2,	// フレーム
			RANGE = 3,	// タッチ範囲
			HIT_TIME = 4, 	// ヒット成立時間
			POINT = 5,		// ポイント獲得確率
			ADD_TIME = 6,	// タイム加算
			SPECIAL = 7,	// 特殊効果
			DIR = 8,	// 画像方向
		};
		
		// ツボ情報
		public enum TuboInfo {
			/// <summary>
			/// Column indexes into tubo_ctr. TBC_LIVE is 0 for a free slot, 1 while appearing and
			/// touchable, and 2 while held. TBC_STEP takes the values 0, 1, 10 and 11 for the
			/// untouched path and 20 and 21 for the held path.
			/// </summary>
			TBC_LIVE = 0,	// 生存フラグ（ビジー）
			TBC_STEP = 1,	// ステップコマンドNO
			TBC_FRAME = 2,	// 手順DLY
			TBC_BASE = 3,	// 点灯シケンス
			TBC_CNT = 4,	// カウンター
			TBC_POINT = 5,	// ポイント獲得率
			TBC_ALPHA1 = 6,	// アルファー値1
			TBC_ALPHA2 = 7,	// アルファー値2
			TBC_OFS = 8,	// フレームオフセット
			
			/// <summary>
			/// Used only to size the second dimension of tubo_ctr.
			/// </summary>
			TBC_MAX = 9,
		};

		/// <summary>
		/// Counts down in the timed steps (90 for the countdown, 60 for the banners). In PLAY it
		/// counts up 0-59 as the one-second tick for Timer.
		/// </summary>
		public int mFrameCount = 0;						// 経過フレーム数
		public int mFirstGame = 0;						// プレイ回数

		public GameStep mGameStep;						// ステップ

		/// <summary>
		/// Decimal digits of GameGlobal.Score, least significant first, filled by scoreCalc.
		/// </summary>
		private int[] score_disp = new int[5];			// スコア表示用
		private bool add_score_flag = false;			// 加算得点表示フラグ
		private int add_score = 0;						// 加算得点
		/// <summary>
		/// Digits of add_score, least significant first; the number drawn is 3, or 4 from 1000 up.
		/// </summary>
		private int[] add_score_disp = new int[4];		// 加算得点表示用
		private int add_score_time = 0;					// 加算得点表示時間
		private int add_score_posx = 0;					// 加算得点X座標
		private int add_score_posy = 0;					// 加算得点Y座標
		private bool add_timer_flag = false;			// 加算時間表示フラグ
		private int add_timer = 0;						// 加算時間
		private int[] add_timer_disp = new int[3];		// 加算時間表示用
		private int add_timer_time = 0;					// 加算時間表示タイム
		
		/// <summary>
		/// Percent of a slot's POINT awarded per scoring, indexed by TBC_POINT, which climbs 0 to 4
		/// and then stays. With POINT 50 the scorings give 5, 10, 20, 40, 60, 60 and so on.
		/// </summary>
		private int[] add_point_tbl = {
			10, 20, 40, 80, 120,
		};
		/// <summary>
		/// Used instead when GameGlobal.IsOriginalStyle() is false; each entry is 1.2 times the
		/// matching add_point_tbl entry.
		/// </summary>
		private int[] add_point_tbl2 = {
			12, 24, 48, 96, 144,
		};
		
		private bool disp_special_flag = false;			// 特殊効果表示フラグ
		private int disp_special_timer = 0;				// 特殊効果表示時間
		private string disp_special_name;				// 特殊効果名称
		private string disp_special_comment;			// 特殊効果説明
		
		private int[] time_disp = new int[2];			// 時間表示用
		/// <summary>
		/// A spawn attempt happens when tubo_timer_cnt reaches tubo_timer_check, so higher stages
		/// try more often.
		/// </summary>
		private int tubo_timer_cnt = 0;					// ツボタイマーカウンター
		private int tubo_timer_check = 0;				// ツボタイマーチェック
		
		private int countdown_data = 0;					// 開始時カウントダウン数値
		/// <summary>
		/// guriguri flips on each detected back-and-forth stroke. guriguri_hold is the value the
		/// held slot last saw. guriguri_hit blocks further detection until the held slot consumes
		/// the stroke.
		/// </summary>
		private bool guriguri = false;					// ぐりぐり左右左右方向
		private bool guriguri_hold = false;
		private bool guriguri_hit = false;
		/// <summary>
		/// guri_x1/guri_y1 are the previous press position; guri_x2/guri_y2 are the last nonzero
		/// movement on each axis, whose sign gives the previous direction.
		/// </summary>
		private int guri_x1 = 0;
		private int guri_x2 = 0;
		private int guri_y1 = 0;
		private int guri_y2 = 0;
		/// <summary>
		/// Copied from mPressFlag at the start of each Draw; a hit forces it true for that call.
		/// </summary>
		private bool press_switch = false;				// タップ可能状況
		
		/// <summary>
		/// Number of slots with TBC_LIVE nonzero; it limits spawning.
		/// </summary>
		private int tubo_live = 0;						// ツボの数
		/// <summary>
		/// True while a slot is held; only one slot can be held at a time.
		/// </summary>
		private bool tubo_hit = false;					// ツボ表示中
		/// <summary>
		/// Rows are slots 0-11, matching GameGlobal.Data; columns are TuboInfo.
		/// </summary>
		private int[,] tubo_ctr;						// ツボ状態テーブル
		
		/// <summary>
		/// anim_play starts the frame animation on a hit. anim_cnt is the shown frame of anim.
		/// anim_flag gives the direction. anim_frame counts drawAnim calls for the UpdateFrame
		/// pacing.
		/// </summary>
		private bool anim_play = false;					// アニメーション実行フラグ
		private int anim_cnt = 0;						// アニメーションカウント
		private int anim_flag = 0;						// アニメーションフラグ(0:正 1:逆)
		private int anim_frame = 0;						// アニメーションフレーム
		
		private System.Collections.Generic.IList<DalvitixImage> anim;	// アニメーションデータ
		
		private System.Random rdm;

		/// <summary>
		/// Set in PLAY when Timer is 5 or less. The time digits then come from mImageCom[9] instead
		/// of [8], one call later, because the flag is set after they are drawn.
		/// </summary>
		private bool red_sig;						// カウント10秒時点滅シグナル
		
		public GameScreen() : base("game") {
			mSoundBgm = new Sound(mManager);
			mSoundSe1 = new Sound(mManager);
			mSoundSe2 = new Sound(mManager);
			mSoundVoice = new Sound(mManager);
			
			// The seed is the elapsed milliseconds since a fixed point in time, cast through long
			// to int. The int cast keeps the low 32 bits, so only the value varies between runs,
			// not its meaning.
			DateTime date = DateTime.Now;
			TimeSpan span = date.Subtract(new DateTime(2000, 1, 1));
			int milliSec = (int)(long)span.TotalMilliseconds;
			
			rdm = new System.Random(milliSec);
		}

		/// <summary>
		/// 解放処理
		/// </summary>
		override public void Dispose() {
			mSoundBgm.Dispose();
			mSoundSe1.Dispose();
			mSoundSe2.Dispose();
			mSoundVoice.Dispose();
		}
		
		/// <summary>
		/// 遷移時の初期処理
		/// </summary>
		override public void Entry() {
			// Asks mReader for every file that Setup and Draw later fetch through
			// mManager.GetImage: the GameGlobal.File frames and both image tables.
			string[] table = GameGlobal.File;
			foreach(string file in table) {
				mReader.Request(file);
			}
			table = mImageGame;
			foreach(string file in table) {
				mReader.Request(file);
			}
			table = mImageCom;
			foreach(string file in table) {
				mReader.Request(file);
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		override public void Setup() {
			// Called at the start of each session; it clears every flag Draw reads, so a replay
			// does not inherit a hold, a pop-up or a half-played animation.
			anim_play = false;
			anim_cnt = 0;
			anim_flag = 0;
			anim_frame = 0;
			
			add_score_flag = false;
			add_timer_flag = false;
			disp_special_flag = false;
			guriguri = false;
			guriguri_hold = false;
			guriguri_hit = false;
			guri_x1 = 0;
			guri_x2 = 0;
			guri_y1 = 0;
			guri_y2 = 0;
			
			mPressX = 0;						// 座標
			mPressY = 0;						// 座標
			
			mGameStep = GameStep.START_WAIT;	// ゲームステップ
			mPressFlag = false;
			mReleaseFlag = false;

			tubo_hit = false;
			red_sig = false;
			
			// START_WAIT shows 3, 2 and 1 for 30 calls each as mFrameCount falls from 90 to 0.
			mFrameCount = 90;
			
			countdown_data = 3;

			tubo_live = 0;
			tubo_timer_cnt = 0;
			// For example, at Stage 3 a spawn is attempted every 15 frames.
			tubo_timer_check = 18 - GameGlobal.Stage;
			tubo_ctr = new int[12, (int)TuboInfo.TBC_MAX];

			for(int i = 0 ; i < 12 ; i++) {
				tubo_ctr[i, (int)TuboInfo.TBC_LIVE] = 0;
				tubo_ctr[i, (int)TuboInfo.TBC_STEP] = 0;
				tubo_ctr[i, (int)TuboInfo.TBC_FRAME] = 0;
				tubo_ctr[i, (int)TuboInfo.TBC_CNT] = 0;
				tubo_ctr[i, (int)TuboInfo.TBC_POINT] = 0;
				tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = 0;
				tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] = 0;
				tubo_ctr[i, (int)TuboInfo.TBC_OFS] = 0;
			}
			
			string[] table = GameGlobal.File;
			// The frames come from GameGlobal.File. anim[0] doubles as the plain background in
			// START_WAIT and START.
			anim = new System.Collections.Generic.List<DalvitixImage>();
			for(int i = 0 ; i < table.Length ; i++) {
				anim.Add(mManager.GetImage(table[i]));
			}
			
			mSoundBgm.playSound(Sound.SOUND.B02, true);
		}

		/// <summary>
		/// 処理
		/// </summary>
		override public void Proc() {
		}
		
		/// <summary>
		/// 描画
		/// </summary>
		override public void Draw() {
			// Taken before hit-testing, so a touch that starts a hold this call can override it
			// without changing mPressFlag.
			press_switch = mPressFlag;
			g.setColor(0xffffffff);
			
			if(mGameStep == GameStep.START_WAIT) {
				// 背景描画
				g.drawBitmap(anim[0], 0, 0);
				
				// The digit arrays must be refreshed before the digit strips below are drawn.
				timeCalc();
				scoreCalc();
				
				// エリア描画
				g.drawBitmap(mManager.GetImage(mImageCom[0]), 0, 0);
				g.setAlpha(255);
				g.drawBitmap(mManager.GetImage(mImageCom[3]), 10, 5);
				g.drawBitmap(mManager.GetImage(mImageCom[4]), 180, 5);
				for(int i = 0 ; i < 2 ; i++) {
					// Each digit is a 20x24 cell of the strip at source x = 20*digit. The ones
					// digit goes at x 80 and the tens at x 60.
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 80-20*i, 30, 20*time_disp[i], 0, 20, 24);
				}
				for(int i = 0 ; i < 5 ; i++) {
					// Five score digits go right to left from x 284; a Score of 1234 draws
					// 0,1,2,3,4 from x 204 to 284.
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 284-20*i, 30, 20*score_disp[i], 0, 20, 24);
				}
				
				// カウントダウン表示
				g.setFontSize(60);
				g.setColor(0xff000000);
				g.drawString(countdown_data.ToString(), 141, 281);
				g.setColor(0xffffffff);
				g.drawString(countdown_data.ToString(), 140, 280);
				
				// Trace from 90: at 60 the number becomes 2, at 30 it becomes 1, and at 0 the step
				// moves to START with 60 more calls.
				mFrameCount--;
				if(mFrameCount == 0) {
					mGameStep++;
					mFrameCount = 60;
				} else if(mFrameCount == 30) {
					countdown_data = 1;
				} else if(mFrameCount == 60) {
					countdown_data = 2;
				}
				
			} else if(mGameStep == GameStep.START) {
				
				// 背景描画
				g.drawBitmap(anim[0], 0, 0);
				
				// エリア描画
				g.drawBitmap(mManager.GetImage(mImageCom[2]), 0, 240);
				// The start banner shows for the 60 calls of START.
				g.drawBitmap(mManager.GetImage(mImageCom[5]), 80, 240);
				
				timeCalc();
				scoreCalc();
				
				g.drawBitmap(mManager.GetImage(mImageCom[0]), 0, 0);
				g.setAlpha(255);
				g.drawBitmap(mManager.GetImage(mImageCom[3]), 10, 5);
				g.drawBitmap(mManager.GetImage(mImageCom[4]), 180, 5);
				for(int i = 0 ; i < 2 ; i++) {
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 80-20*i, 30, 20*time_disp[i], 0, 20, 24);
				}
				for(int i = 0 ; i < 5 ; i++) {
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 284-20*i, 30, 20*score_disp[i], 0, 20, 24);
				}
				
				// START ends with mFrameCount at 0, which PLAY then uses as its tick counter from
				// zero.
				mFrameCount--;
				if(mFrameCount == 0) {
					mGameStep = GameStep.PLAY;
				}
				
			} else if(mGameStep == GameStep.PLAY) {
				
				drawAnim();
				
				timeCalc();
				scoreCalc();
				
				g.drawBitmap(mManager.GetImage(mImageCom[0]), 0, 0);
				g.setAlpha(255);
				g.drawBitmap(mManager.GetImage(mImageCom[3]), 10, 5);
				g.drawBitmap(mManager.GetImage(mImageCom[4]), 180, 5);
				// red_sig still holds the value set in the previous call.
				if(red_sig) {
					for(int i = 0 ; i < 2 ; i++) {
						g.drawClipBitmap(mManager.GetImage(mImageCom[9]), 80-20*i, 30, 20*time_disp[i], 0, 20, 24);
					}
				} else {
					for(int i = 0 ; i < 2 ; i++) {
						g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 80-20*i, 30, 20*time_disp[i], 0, 20, 24);
					}
				}
				for(int i = 0 ; i < 5 ; i++) {
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 284-20*i, 30, 20*score_disp[i], 0, 20, 24);
				}
				
				// クリア表示
				g.setFontSize(20);
				g.setColor(0xff000000);
				// Shows the score needed to clear the current stage; it is drawn twice, offset by
				// one pixel, for a shadow.
				g.drawString("next : " + GameGlobal.Clear[GameGlobal.Stage], 201, 85);
				g.setColor(0xffffffff);
				g.drawString("next : " + GameGlobal.Clear[GameGlobal.Stage], 200, 84);
				
				if(GameGlobal.Timer <= 5) {
					red_sig = true;
				} else {
					red_sig = false;
				}
				
				// Every 60 PLAY calls, one unit is taken off GameGlobal.Timer.
				mFrameCount++;
				if(mFrameCount >= 60) {
					mFrameCount = 0;
					
					// When Timer reaches 5 the warning plays. At 0 the sounds stop and the step
					// becomes TIMEUP. The Timer <= 0 check further down then also fires in this
					// same call and plays S04_O2.
					if(GameGlobal.Timer >= 0) {
						GameGlobal.Timer--;
						if(GameGlobal.Timer == 5) {
							mSoundSe2.stopSound();
							mSoundSe2.playSound(Sound.SOUND.S03);
						} else if(GameGlobal.Timer <= 0) {
							GameGlobal.Timer = 0;
							mSoundBgm.stopSound();
							mSoundVoice.stopSound();
							mSoundSe1.stopSound();
							mSoundSe2.stopSound();
							mFrameCount = 60;
							mGameStep = GameStep.TIMEUP;
						}
					} 
				}
				
				// ぐりぐりチェック
				bool guriguri_check = false;
				// A stroke counts when the press moves more than 20 px on an axis opposite to that
				// axis's last nonzero movement. For example, after a move of +8 in x, a move of
				// -25 counts.
				if(!guriguri_hit) {
					int x = mPressX - guri_x1;
					if(x > 20 && guri_x2 < 0) {
						guriguri_check = true;
					} else if(x < -20 && guri_x2 > 0) {
						guriguri_check = true;
					}
					int y = mPressY - guri_y1;
					if(y > 20 && guri_y2 < 0) {
						guriguri_check = true;
					} else if(y < -20 && guri_y2 > 0) {
						guriguri_check = true;
					}
					// The new position and direction are stored only while no stroke is pending. A
					// zero move keeps the previous direction.
					guri_x1 = mPressX;
					if(x != 0) {
						guri_x2 = x;
					}
					guri_y1 = mPressY;
					if(y != 0) {
						guri_y2 = y;
					}
					// Detection stops after a stroke until case 20 sees the toggle differ from
					// guriguri_hold and clears guriguri_hit.
					if(guriguri_check) {
						if(guriguri) {
							guriguri = false;
						} else {
							guriguri = true;
						}
						guriguri_hit = true;
					}
				}

				// 当たり判定
				if(!tubo_hit) {
					// Only slots with LIVE 1 and a step below 10 (still appearing) can be hit. The
					// first match wins, through the break.
					for(int i = 0 ; i < 12 ; i++) {
						if(tubo_ctr[i, (int)TuboInfo.TBC_LIVE] == 1 && tubo_ctr[i, (int)TuboInfo.TBC_STEP] < 10) {
							// The hit box is strict on all sides. With XPOS 100 and RANGE 30, x
							// must be 71 to 129.
							if(GameGlobal.Data[i][(int)TuboData.XPOS] - GameGlobal.Data[i][(int)TuboData.RANGE] < mPressX &&
								GameGlobal.Data[i][(int)TuboData.XPOS] + GameGlobal.Data[i][(int)TuboData.RANGE] > mPressX) {
								if(GameGlobal.Data[i][(int)TuboData.YPOS] - GameGlobal.Data[i][(int)TuboData.RANGE] < mPressY &&
									GameGlobal.Data[i][(int)TuboData.YPOS] + GameGlobal.Data[i][(int)TuboData.RANGE] > mPressY) {
									// [当たり！]
									
									press_switch = true;
									// press_switch was just forced true so that case 20, reached
									// later in this same call, keeps the new hold even if
									// mPressFlag is false. tubo_hit blocks further hits until the
									// hold ends.
									tubo_hit = true;
									tubo_ctr[i, (int)TuboInfo.TBC_LIVE] = 2;
									tubo_ctr[i, (int)TuboInfo.TBC_STEP] = 20;
									// An earlier touch gives a shorter hold: the hold is HIT_TIME
									// minus the fraction of FRAME still left. With HIT_TIME 120,
									// FRAME 60 and 45 frames left, 120 - 120*45/60 = 30.
									tubo_ctr[i, (int)TuboInfo.TBC_FRAME] = GameGlobal.Data[i][(int)TuboData.HIT_TIME] - GameGlobal.Data[i][(int)TuboData.HIT_TIME] * tubo_ctr[i, (int)TuboInfo.TBC_FRAME] / GameGlobal.Data[i][(int)TuboData.FRAME];
									tubo_ctr[i, (int)TuboInfo.TBC_CNT] = 0;
									tubo_ctr[i, (int)TuboInfo.TBC_POINT] = 0;
									
									// TBC_BASE is one sixth of HIT_TIME. The hold is then rounded
									// down to a multiple of it, at least one. In the example, BASE
									// is 20 and 30/20 = 1, so the hold becomes 20.
									tubo_ctr[i, (int)TuboInfo.TBC_BASE] = GameGlobal.Data[i][(int)TuboData.HIT_TIME] / 6;
									int work = tubo_ctr[i, (int)TuboInfo.TBC_FRAME] / tubo_ctr[i, (int)TuboInfo.TBC_BASE];
									if(work <= 1) {
										work = 1;
									}
									tubo_ctr[i, (int)TuboInfo.TBC_FRAME] = work * tubo_ctr[i, (int)TuboInfo.TBC_BASE];
									
									// Starts the frame animation running forward; see drawAnim.
									anim_play = true;
									anim_flag = 0;
									
									// The pop-up lasts HIT_TIME calls at most and is also closed
									// when the hold ends either way. The text comes from the
									// InfoJa or InfoEn row SPECIAL-1: [0] is the name and [1] the
									// description.
									if(GameGlobal.Data[i][(int)TuboData.SPECIAL] != -1) {
										disp_special_flag = true;
										disp_special_timer = GameGlobal.Data[i][(int)TuboData.HIT_TIME];
										if(LanguageManager.IsJapanese()) {
											disp_special_name = GameGlobal.InfoJa[GameGlobal.Data[i][(int)TuboData.SPECIAL]-1][0];
											disp_special_comment = GameGlobal.InfoJa[GameGlobal.Data[i][(int)TuboData.SPECIAL]-1][1];
										} else {
											disp_special_name = GameGlobal.InfoEn[GameGlobal.Data[i][(int)TuboData.SPECIAL]-1][0];
											disp_special_comment = GameGlobal.InfoEn[GameGlobal.Data[i][(int)TuboData.SPECIAL]-1][1];
										}
									}
									
									mSoundSe1.playSound(Sound.SOUND.S04_E2);
									
									break;
								}
							}
						}
					}
				}

				// ツボ表示処理
				tubo_timer_cnt++;
				// rdm.Next(6) returns 0 to 5, so a spawn needs fewer live slots than that draw.
				// With 0 live the chance is 5/6, with 3 live it is 2/6, and with 5 live it is 0.
				if(tubo_timer_cnt == tubo_timer_check) {
					tubo_timer_cnt = 0;
					if(tubo_live < rdm.Next(6)) {
						int i = getTuboData();
						tubo_live++;
						tubo_ctr[i, (int)TuboInfo.TBC_LIVE] = 1;
						tubo_ctr[i, (int)TuboInfo.TBC_STEP] = 0;
						tubo_ctr[i, (int)TuboInfo.TBC_FRAME] = GameGlobal.Data[i][(int)TuboData.FRAME];
						tubo_ctr[i, (int)TuboInfo.TBC_CNT] = 0;
						tubo_ctr[i, (int)TuboInfo.TBC_POINT] = 0;
						tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = 0;
						tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] = 0;
						// Slots 10 and 11 use TBC_OFS 6, which selects the _y images
						// (mImageGame[6] and [7]) instead of [0] and [1].
						if(i > 9) {
							tubo_ctr[i, (int)TuboInfo.TBC_OFS] = 6;
						} else {
							tubo_ctr[i, (int)TuboInfo.TBC_OFS] = 0;
						}
					}
				}
				
				// ツボ展開
				for(int i = 0 ; i < 12 ; i++) {
					// Each live slot advances one frame of its step per call. Untouched slots go
					// 0→1→10→11→free. Held slots go 20→21→free, or 20→free when released early.
					if(tubo_ctr[i, (int)TuboInfo.TBC_LIVE] > 0) {
						switch(tubo_ctr[i, (int)TuboInfo.TBC_STEP]) {
						// Step 0 lasts 5 calls. The ring's alpha rises 12, 25, 38, 51, 64 and the
						// point image's alpha rises by 48, capped at 255. FRAME also falls by 5
						// here.
						case 0:
							tubo_ctr[i, (int)TuboInfo.TBC_FRAME]--;
							tubo_ctr[i, (int)TuboInfo.TBC_CNT]++;
							tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = 64 * tubo_ctr[i, (int)TuboInfo.TBC_CNT] / 5;
							tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] += 48;
							if(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] > 255) {
								tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] = 255;
							}
							g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1]);
							g.drawBitmapCenter(mManager.GetImage(mImageGame[1 + tubo_ctr[i, (int)TuboInfo.TBC_OFS]]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
							g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2]);
							g.drawBitmapCenter(mManager.GetImage(mImageGame[tubo_ctr[i, (int)TuboInfo.TBC_OFS]]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
							g.setAlpha(255);
							if(tubo_ctr[i, (int)TuboInfo.TBC_CNT] == 5) {
								tubo_ctr[i, (int)TuboInfo.TBC_STEP]++;
								tubo_ctr[i, (int)TuboInfo.TBC_CNT] = 0;
							}
							break;
						// The ring's alpha climbs from 64 toward 255 while its scale shrinks with
						// the remaining FRAME. With FRAME 60, the first call of step 1 leaves 54
						// frames and a scale of (54+5+0)/60 ≈ 0.98.
						case 1:
							tubo_ctr[i, (int)TuboInfo.TBC_FRAME]--;
							tubo_ctr[i, (int)TuboInfo.TBC_CNT]++;
							tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = 64 + (int)(192.0f * (GameGlobal.Data[i][(int)TuboData.FRAME] - tubo_ctr[i, (int)TuboInfo.TBC_FRAME]) / GameGlobal.Data[i][(int)TuboData.FRAME]);
							if(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] > 255) {
								tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = 255;
							}
							g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1]);
							g.drawScaledBitmap(mManager.GetImage(mImageGame[1 + tubo_ctr[i, (int)TuboInfo.TBC_OFS]]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS], (float)(tubo_ctr[i, (int)TuboInfo.TBC_FRAME] + 5 + tubo_ctr[i, (int)TuboInfo.TBC_CNT] / 6) / GameGlobal.Data[i][(int)TuboData.FRAME]);
							g.setAlpha(255);
							g.drawBitmapCenter(mManager.GetImage(mImageGame[tubo_ctr[i, (int)TuboInfo.TBC_OFS]]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
							// Running out untouched starts the 15-frame vanish, of which steps 10
							// and 11 use the first 6.
							if(tubo_ctr[i, (int)TuboInfo.TBC_FRAME] == 0) {
								tubo_ctr[i, (int)TuboInfo.TBC_STEP] = 10;
								tubo_ctr[i, (int)TuboInfo.TBC_FRAME] = 15;
								tubo_ctr[i, (int)TuboInfo.TBC_CNT] = 0;
							}
							break;
						// Over 5 calls the point image fades (192 down to 0) while the vanish
						// image rises (48 up to 240).
						case 10:
							tubo_ctr[i, (int)TuboInfo.TBC_FRAME]--;
							tubo_ctr[i, (int)TuboInfo.TBC_CNT]++;
							
							tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = (5 - tubo_ctr[i, (int)TuboInfo.TBC_CNT]) * 48;
							tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] = tubo_ctr[i, (int)TuboInfo.TBC_CNT] * 48;
							if(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] > 255) {
								tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] = 255;
							}
							g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1]);
							g.drawBitmapCenter(mManager.GetImage(mImageGame[tubo_ctr[i, (int)TuboInfo.TBC_OFS]]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
							g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2]);
							g.drawBitmapCenter(mManager.GetImage(mImageGame[4]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
							g.setAlpha(255);
							if(tubo_ctr[i, (int)TuboInfo.TBC_CNT] == 5) {
								tubo_ctr[i, (int)TuboInfo.TBC_STEP]++;
								tubo_ctr[i, (int)TuboInfo.TBC_CNT] = 0;
								mSoundVoice.playSound(Sound.SOUND.S05_C2);
							}
							break;
						// Runs for a single call, because it frees the slot in that same call;
						// with FRAME at 9 the vanish image is drawn at alpha 216. Each missed slot
						// costs 3 from Timer.
						case 11:
							tubo_ctr[i, (int)TuboInfo.TBC_FRAME]--;
							tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = tubo_ctr[i, (int)TuboInfo.TBC_FRAME] * 24;
							g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1]);
							g.drawBitmapCenter(mManager.GetImage(mImageGame[4]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
							g.setAlpha(255);
							tubo_ctr[i, (int)TuboInfo.TBC_LIVE] = 0;
							tubo_live--;
							
							add_timer_flag = true;
							add_timer = -3;
							add_timer_time = 25;
							GameGlobal.Timer += add_timer;
							
							break;
						// Held phase. Releasing the press cancels the hold: the slot is freed,
						// with no time bonus and no clear effect.
						case 20:
							if(!press_switch) {
								tubo_ctr[i, (int)TuboInfo.TBC_LIVE] = 0;
								tubo_ctr[i, (int)TuboInfo.TBC_STEP] = 0;
								tubo_live--;
								tubo_hit = false;
								// アニメーション準備
								anim_flag = 1;
								if(GameGlobal.Data[i][(int)TuboData.SPECIAL] != -1) {
									disp_special_flag = false;
								}
							} else {
								bool add = false;
								//  移動ｽﾋﾟｰﾄﾞﾌﾟﾗｽ（ｷｱﾘ値）
								if(tubo_ctr[i, (int)TuboInfo.TBC_FRAME] % tubo_ctr[i, (int)TuboInfo.TBC_BASE] == 0) {
									add = true;
								}
								
								// ぐりぐりチェック
								if(guriguri != guriguri_hold) {
									int work = tubo_ctr[i, (int)TuboInfo.TBC_FRAME];
									tubo_ctr[i, (int)TuboInfo.TBC_FRAME] -= 10;
									if(tubo_ctr[i, (int)TuboInfo.TBC_FRAME] < 0) {
										tubo_ctr[i, (int)TuboInfo.TBC_FRAME] = 0;
									}
									// Each stroke cuts 10 frames, clamped at 0, and scores once
									// more when the cut crosses a BASE boundary. With BASE 20, a
									// cut from 25 to 15 crosses one (25/20 = 1 and 15/20 = 0).
									if(work / tubo_ctr[i, (int)TuboInfo.TBC_BASE] != tubo_ctr[i, (int)TuboInfo.TBC_FRAME] / tubo_ctr[i, (int)TuboInfo.TBC_BASE]) {
										add = true;
									}
									guriguri_hit = false;
								}
								guriguri_hold = guriguri;

								if(add) {
									// 獲得得点表示
									add_score_flag = true;
									if(GameGlobal.IsOriginalStyle()) {
										// For example, POINT 100 on the third scoring in original
										// style gives 100*40/100 = 40. The total is capped at
										// 99999, the most the five score digits can show.
										add_score = GameGlobal.Data[i][(int)TuboData.POINT] * add_point_tbl[tubo_ctr[i, (int)TuboInfo.TBC_POINT]] / 100;
									} else {
										add_score = GameGlobal.Data[i][(int)TuboData.POINT] * add_point_tbl2[tubo_ctr[i, (int)TuboInfo.TBC_POINT]] / 100;
									}
									GameGlobal.Score += add_score;
									if(GameGlobal.Score > 99999) {
										GameGlobal.Score = 99999;
									}
									add_score_time = 5;
									add_score_posx = GameGlobal.Data[i][(int)TuboData.XPOS] + 20;
									add_score_posy = GameGlobal.Data[i][(int)TuboData.YPOS] - 40;
									
									// 獲得得点率の算出
									tubo_ctr[i, (int)TuboInfo.TBC_POINT]++;
									if(tubo_ctr[i, (int)TuboInfo.TBC_POINT] > 4) {
										tubo_ctr[i, (int)TuboInfo.TBC_POINT] = 4;
									}
								}
								
								tubo_ctr[i, (int)TuboInfo.TBC_FRAME]--;
								if(tubo_ctr[i, (int)TuboInfo.TBC_FRAME] < 0) {
									tubo_ctr[i, (int)TuboInfo.TBC_FRAME] = 0;
								}

								// touch_circle fades in over the first 5 held calls (51, 102, …
								// 255) and then stays opaque.
								if(tubo_ctr[i, (int)TuboInfo.TBC_CNT] < 5) {
									tubo_ctr[i, (int)TuboInfo.TBC_CNT]++;
									tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = tubo_ctr[i, (int)TuboInfo.TBC_CNT] * 255 / 5;
								} else {
									tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = 255;
								}
								g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1]);
								g.drawBitmapCenter(mManager.GetImage(mImageGame[3]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
								g.setAlpha(128);
								// ALPHA2 is reused as the elapsed hold time. The touch image grows
								// from a scale of about 0.4 toward 0.9 as FRAME runs down.
								tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] = GameGlobal.Data[i][(int)TuboData.HIT_TIME] - tubo_ctr[i, (int)TuboInfo.TBC_FRAME];
								g.drawScaledBitmap(mManager.GetImage(mImageGame[2]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS], 0.4f + 0.5f * tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] / GameGlobal.Data[i][(int)TuboData.HIT_TIME]);
								g.setAlpha(255);
								// A completed hold adds ADD_TIME to Timer (capped at 99), frees
								// tubo_hit for the next touch, starts the animation back, and
								// plays the current stage's voice.
								if(tubo_ctr[i, (int)TuboInfo.TBC_FRAME] == 0) {
									tubo_hit = false;
									GameGlobal.Timer += GameGlobal.Data[i][(int)TuboData.ADD_TIME];
									if(GameGlobal.Timer > 99) {
										GameGlobal.Timer = 99;
									}
									// アニメーション準備
									anim_flag = 1;
									if(GameGlobal.Data[i][(int)TuboData.SPECIAL] != -1) {
										disp_special_flag = false;
									}
									tubo_ctr[i, (int)TuboInfo.TBC_STEP]++;
									tubo_ctr[i, (int)TuboInfo.TBC_CNT] = 0;
									mSoundVoice.playSound(Sound.mVoiceTable[GameGlobal.Stage]);
								}
							}
							break;
						// FRAME restarts from 0 here. The touch images fade out over 5 calls while
						// the clear image goes from alpha 120 down to 8 and from a scale of 1.0 up
						// to 1.7. The slot is freed after 15 calls.
						case 21:
							if(tubo_ctr[i, (int)TuboInfo.TBC_CNT] < 5) {
								tubo_ctr[i, (int)TuboInfo.TBC_CNT]++;
								tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1] = (5 - tubo_ctr[i, (int)TuboInfo.TBC_CNT]) * 48;
								g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA1]);
								g.drawBitmapCenter(mManager.GetImage(mImageGame[2]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
								g.drawBitmapCenter(mManager.GetImage(mImageGame[3]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS]);
							}
							tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2] = (15 - tubo_ctr[i, (int)TuboInfo.TBC_FRAME]) * 8;
							g.setAlpha(tubo_ctr[i, (int)TuboInfo.TBC_ALPHA2]);
							g.drawScaledBitmap(mManager.GetImage(mImageGame[5]), GameGlobal.Data[i][(int)TuboData.XPOS], GameGlobal.Data[i][(int)TuboData.YPOS], 1.0f + 0.05f * tubo_ctr[i, (int)TuboInfo.TBC_FRAME]);
							g.setAlpha(255);
							tubo_ctr[i, (int)TuboInfo.TBC_FRAME]++;
							if(tubo_ctr[i, (int)TuboInfo.TBC_FRAME] == 15) {
								tubo_ctr[i, (int)TuboInfo.TBC_LIVE] = 0;
								tubo_live--;
							}
							break;
						}
					}
				}
				
				// Catches Timer reaching 0 from either the tick above or the miss penalty in step
				// 11.
				if(GameGlobal.Timer <= 0) {
					GameGlobal.Timer = 0;
					mSoundBgm.stopSound();
					mSoundVoice.stopSound();
					mSoundSe1.stopSound();
					mSoundSe2.stopSound();
					mSoundSe1.playSound(Sound.SOUND.S04_O2);
					mFrameCount = 60;
					mGameStep = GameStep.TIMEUP;
				}
				
				// 加算時間表示
				if(add_timer_flag) {
					int index, work;
					// The strip follows the sign, mImageCom[11] for a loss and [10] for a gain.
					// Digits use cells 1-10 (20*(digit+1)), and cell 0 is drawn just left of them.
					// For -3: cells 4 and 1 are drawn at x 150 and 130, then cell 0 at 110, for 25
					// calls.
					if(add_timer < 0) {
						index = 11;
						work = -add_timer;
					} else {
						index = 10;
						work = add_timer;
					}
					int i;
					for(i = 0 ; i < 2 ; i++) {
						add_timer_disp[i] = work % 10;
						work = work / 10;
						g.drawClipBitmap(mManager.GetImage(mImageCom[index]), 150-20*i, 30, 20 * (add_timer_disp[i]+1), 0, 20, 24);
					}
					g.drawClipBitmap(mManager.GetImage(mImageCom[index]), 150-20*i, 30, 0, 0, 20, 24);
					add_timer_time--;
					if(add_timer_time == 0) {
						add_timer_flag = false;
					}
				}
				
				// 加算得点表示
				if(add_score_flag) {
					int work = add_score;
					int num;
					// The number floats up 5 px per call for 5 calls from 20 px right of and 40 px
					// above the slot. Digits use cells 1-10 and cell 0 is drawn left of them, as
					// in the time pop-up.
					if(add_score >= 1000) {
						num = 4;
					} else {
						num = 3;
					}
					int i;
					for(i = 0 ; i < num ; i++) {
						add_score_disp[i] = work % 10;
						work = work / 10;
						g.drawClipBitmap(mManager.GetImage(mImageCom[10]), add_score_posx-20*i, add_score_posy, 20 * (add_score_disp[i]+1), 0, 20, 24);
					}
					g.drawClipBitmap(mManager.GetImage(mImageCom[10]), add_score_posx-20*i, add_score_posy, 0, 0, 20, 24);
					add_score_posy -= 5;
					add_score_time--;
					if(add_score_time == 0) {
						add_score_flag = false;
					}
				}
				
				// 特殊効果説明
				if(disp_special_flag) {
					g.drawBitmap(mManager.GetImage(mImageCom[1]), 0, 391);
					g.setColor(0xffffffff);
					g.setFontSize(20);
					g.drawString(disp_special_name, 140, 417);
					g.setFontSize(14);
					// A description with "<br>" is drawn as two lines, from the first two
					// non-empty parts.
					if(disp_special_comment.IndexOf("<br>") == -1) {
						g.drawString(disp_special_comment, 20, 446);
					} else {
						string[] str = disp_special_comment.Split(new string[] {"<br>"},StringSplitOptions.RemoveEmptyEntries);
						g.drawString(str[0], 20, 439);
						g.drawString(str[1], 20, 453);
					}
					disp_special_timer--;
					if(disp_special_timer == 0) {
						disp_special_flag = false;
					}
				}
				
				// ステージクリア判定
				if(GameGlobal.Score >= GameGlobal.Clear[GameGlobal.Stage]) {
					mSoundBgm.stopSound();
					mSoundVoice.stopSound();
					mSoundSe1.stopSound();
					if(GameGlobal.Stage == (GameGlobal.StageMax-1)) {
						mSoundSe1.playSound(Sound.SOUND.J01);
					} else {
						mSoundSe1.playSound(Sound.SOUND.S04_N2);
					}
					mFrameCount = 60;
					mGameStep = GameStep.NEXT_STAGE;
					// anim_flag 1 lets a running animation play back toward frame 0 during the
					// banner.
					anim_flag = 1;
				}
				
			} else if(mGameStep == GameStep.NEXT_STAGE) {
				// The animation keeps drawing as the background of the banner.
				drawAnim();
				
				mFrameCount--;
				// Swap is requested on the 60th call, and the rest of this Draw still runs. The
				// next-stage banner is left out on the last stage.
				if(mFrameCount == 0) {
					Swap(new MoreScreen());
				}
				
				if(GameGlobal.Stage != (GameGlobal.StageMax-1)) {
					// エリア描画
					g.drawBitmap(mManager.GetImage(mImageCom[2]), 0, 240);
					g.drawBitmap(mManager.GetImage(mImageCom[6]), 80, 240);
				}
				
				timeCalc();
				scoreCalc();
				
				g.drawBitmap(mManager.GetImage(mImageCom[0]), 0, 0);
				g.setAlpha(255);
				g.drawBitmap(mManager.GetImage(mImageCom[3]), 10, 5);
				g.drawBitmap(mManager.GetImage(mImageCom[4]), 180, 5);
				for(int i = 0 ; i < 2 ; i++) {
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 80-20*i, 30, 20*time_disp[i], 0, 20, 24);
				}
				for(int i = 0 ; i < 5 ; i++) {
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 284-20*i, 30, 20*score_disp[i], 0, 20, 24);
				}
				
			} else if(mGameStep == GameStep.TIMEUP) {
				drawAnim();
				
				// エリア描画
				g.drawBitmap(mManager.GetImage(mImageCom[2]), 0, 240);
				g.drawBitmap(mManager.GetImage(mImageCom[7]), 80, 240);
				
				// After 60 calls the session hands over to ResultScreen.
				mFrameCount--;
				if(mFrameCount == 0) {
					Swap(new ResultScreen());
				}
				
				timeCalc();
				scoreCalc();
				
				g.drawBitmap(mManager.GetImage(mImageCom[0]), 0, 0);
				g.setAlpha(255);
				g.drawBitmap(mManager.GetImage(mImageCom[3]), 10, 5);
				g.drawBitmap(mManager.GetImage(mImageCom[4]), 180, 5);
				for(int i = 0 ; i < 2 ; i++) {
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 80-20*i, 30, 20*time_disp[i], 0, 20, 24);
				}
				for(int i = 0 ; i < 5 ; i++) {
					g.drawClipBitmap(mManager.GetImage(mImageCom[8]), 284-20*i, 30, 20*score_disp[i], 0, 20, 24);
				}
			}
			
			// エリア外描画
			g.setColor(0xff000000);
			// Paints 50 px black strips on all four sides of the TuboGraphics.Width x Height area.
			// The left and top strips are given a negative width or height reaching back from 0.
			g.fillRect(0, 0, -50, TuboGraphics.Height);
			g.fillRect(TuboGraphics.Width, 0, 50, TuboGraphics.Height);
			g.fillRect(0, 0, TuboGraphics.Width, -50);
			g.fillRect(0, TuboGraphics.Height, TuboGraphics.Width, 50);
		}
		
		/// <summary>
		/// アニメーション描画
		/// </summary>
		private void drawAnim() {
			// The animation runs forward to the last frame, then back to 0, stepping once every
			// UpdateFrame frames. It rests at frame 0 when idle.
			int max = anim.Count-1;
			anim_frame++;
			if(anim_frame % GameGlobal.UpdateFrame == 0) {
				if(anim_play) {
					if(anim_flag == 0) {
						anim_cnt++;
						if(max <= anim_cnt) {
							anim_flag = 1;
							anim_cnt = max;
						}
					} else if(anim_flag == 1) {
						anim_cnt--;
						if(anim_cnt <= 0) {
							anim_flag = 0;
							anim_play = false;
						}
					}
				} else {
					anim_cnt = 0;
				}
			}
			
			// The clamps keep anim_cnt a valid index of anim, whatever its count.
			anim_cnt = Math.Max(anim_cnt, 0);
			anim_cnt = Math.Min(anim_cnt, max);
			
			g.drawBitmap(anim[anim_cnt], 0, 0);
		}
		
		/// <summary>
		/// 経過時間の計算
		/// </summary>
		private void timeCalc() {
			// Keeps only the two lowest decimal digits, ones first; Timer is capped at 99
			// elsewhere, so 42 gives {2,4}.
			int work = GameGlobal.Timer;
			for(int i = 0 ; i < 2 ; i++) {
				time_disp[i] = work % 10;
				work = work / 10;
			}
		}
		
		/// <summary>
		/// スコアの計算
		/// </summary>
		private void scoreCalc() {
			// Keeps only the five lowest decimal digits, ones first, matching the 99999 cap on
			// Score.
			int work = GameGlobal.Score;
			for(int i = 0 ; i < 5 ; i++) {
				score_disp[i] = work % 10;
				work = work / 10;
			}
		}
		
		/// <summary>
		/// 座標取得
		/// </summary>
		private int getTuboData() {
			int work;
			while(true) {
				// Draws random slot indexes until one is free and clear of every appearing slot.
				// The retry loop has no attempt limit.
				work = rdm.Next(12);
				if(tubo_ctr[work, (int)TuboInfo.TBC_LIVE] == 0) {
					bool err = false;
					// Only LIVE 1 slots are checked, so a held slot does not block a neighbour.
					for(int i = 0 ; i < 12 ; i++) {
						if(tubo_ctr[i, (int)TuboInfo.TBC_LIVE] == 1) {
							int x = Math.Abs(GameGlobal.Data[i][(int)TuboData.XPOS] - GameGlobal.Data[work][(int)TuboData.XPOS]);
							int y = Math.Abs(GameGlobal.Data[i][(int)TuboData.YPOS] - GameGlobal.Data[work][(int)TuboData.YPOS]);
							int range = GameGlobal.Data[work][(int)TuboData.RANGE]+GameGlobal.Data[i][(int)TuboData.RANGE];
							// The test uses Manhattan distance: the two centres must be at least
							// the sum of their ranges apart. Ranges 30 and 30 need |dx|+|dy| ≥ 60.
							if(x + y < range) {
								err = true;
								break;
							}
						}
					}
					if(err) {
						continue;
					}
					return work;
				}
			}
		}
	}
}
