/*
 * Holds the state of one game run in a single static instance: the selected label, stage, score,
 * timer and the tables read from files under /Application/res/ plus the label. CreateInstance must
 * run first, since every static member except Instance and CreateInstance dereferences mInstance.
 * NewGame resets the counters, reads the game-wide files (.addon, .stage, .clear, .rank, .info-ja,
 * .info-en), then reads the first stage file; NextStage advances and reads the next stage file.
 * Every file read swallows exceptions, so a missing or malformed file leaves that value at its
 * previous or default value, or leaves a list cut short at the bad line.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Tubo.Game {
	/// <summary>
	/// ゲームのグロ−バルクラス
	/// </summary>
	public class GameGlobal {
		// ------------------------------------------------------------ 変数
		protected static GameGlobal mInstance;
		private int mStage;
		private int mScore;
		private int mTimer;
		private int mUpdateFrame;

		private string mLabel;
		private string mRootPathPrimary;
		private string mRootPathSecondary;

		// 初回用
		public bool mIsFirst = true;
		// アドオン判別とステージの最大照会
		private int mIsAddon;
		private int mStageMax;
		private IList<int> mClear;
		private IList<string[]> mRank;
		private IList<string[]> mInfoJa;
		private IList<string[]> mInfoEn;

		// マップデータ
		private IList<int[]> mData;
		// ------------------------------------------------------------

		/// <summary>
		/// プロパティ
		/// </summary>
		public static GameGlobal Instance {
			get { return mInstance; }
		}

		public static string Label {
			get { return mInstance.mLabel; }
		}

		public static int Stage {
			get { return mInstance.mStage; }
		}

		public static int Score {
			get { return mInstance.mScore; }
			set { mInstance.mScore = value; }
		}

		public static int Timer {
			get { return mInstance.mTimer; }
			set { mInstance.mTimer = value; }
		}

		public static int StageMax {
			get { return mInstance.mStageMax; }
		}

		public static int UpdateFrame {
			get { return mInstance.mUpdateFrame; }
		}

		public static string[] File {
			// Lists the files in the folder named after the current stage as a one-based,
			// two-digit number; stage 0 gives "01".
			get { return mInstance.Files(mInstance.mStage + 1); }
		}

		public static IList<int[]> Data {
			get { return mInstance.mData; }
		}

		public static IList<int> Clear {
			get { return mInstance.mClear; }
		}
		
		public static IList<string[]> Rank {
			get { return mInstance.mRank; }
		}

		public static IList<string[]> InfoJa {
			get { return mInstance.mInfoJa; }
		}

		public static IList<string[]> InfoEn {
			get { return mInstance.mInfoEn; }
		}

		// ------------------------------------------------------------

		/// <summary>
		/// デフォルトコンストラクタ(禁止事項推奨)
		/// </summary>
		public GameGlobal () {
		}

		/// <summary>
		/// インスタンスを作って初期化
		/// </summary>
		public static void CreateInstance() {
			mInstance = new GameGlobal();
		}

		// ------------------------------------------------------------
		public static void NewGame(string label) {
			mInstance.mLabel = label;
			mInstance.mStage = 0;
			mInstance.mScore = 0;
			// The timer starts at 99, the same cap that NextStage applies.
			mInstance.mTimer = 99;
			// ReadGame must run before ReadStage because it sets the root paths that ToFullPath
			// uses.
			mInstance.ReadGame();
			mInstance.ReadStage();
			mInstance.mUpdateFrame = 1;

			// mLabel が "GAL000" の時は mUpdateFrame = 1 で固定
			if (!mInstance.mLabel.Equals("GAL000")) {
				mInstance.mUpdateFrame = 2;
			}
		}

		/// <summary>
		/// Each stage adds 7 to the timer, capped at 99, so 95 becomes 99 and 50 becomes 57.
		/// ReadStage then loads the file for the new stage number; the stage is not checked against
		/// StageMax here.
		/// </summary>
		public static void NextStage() {
			// タイマーの増加量を定義
			Instance.mTimer = Math.Min(99, Instance.mTimer + 7);
			Instance.mStage += 1;
			mInstance.ReadStage();
		}

		public static bool IsOriginalStyle() {
			return mInstance.mLabel.Equals("GAL000");
		}

		public static bool IsLastStage() {
			// mStage is zero-based and mStageMax is a count, so with StageMax 5 this is true at
			// mStage 4.
			return mInstance.mStageMax == mInstance.mStage + 1;
		}

		public static bool IsTicket() {
			// The GAL000 label always counts as ticketed; any other label is looked up in
			// StorageGlobal.
			if (!IsOriginalStyle()) {
				return StorageGlobal.IsTicket(mInstance.mLabel);
			}
			return true;
		}

		// ステージ増加したときに別のパスに設定
		public static string ToFullPath(string file) {
			// ReadGame builds both roots from the same string, so both branches yield the same
			// path.
			if (mInstance.mStage == 0) {
				return mInstance.mRootPathPrimary + "/" + file;
			} else {
				return mInstance.mRootPathSecondary + "/" + file;
			}
		}

		public static string ToPrimaryFullPath(string file) {
			return  mInstance.mRootPathPrimary + "/" + file;
		}
		
		/// ゲーム設定をファイルから読み込むメソッド
		private void ReadGame() {
			mRootPathPrimary   = "/Application/res/"   + mLabel;
			mRootPathSecondary = "/Application/res/" + mLabel;
			StreamReader reader;

			// アドオン判別を設定
			try {
				// If .addon is missing, mIsAddon keeps its earlier value, which is 0 on a fresh
				// instance.
				reader = new StreamReader(ToFullPath(".addon"));
				mIsAddon = int.Parse(reader.ReadLine());
				reader.Close();
			} catch (Exception) {
			}

			// ステージ数を設定
			string line = null;
			try {
				reader = new StreamReader(ToFullPath(".stage"));

				// 1行ずつ末尾まで読み込み
				while (0 <= reader.Peek()) {
					line = reader.ReadLine();
					// Any line containing # anywhere is skipped. For .stage the last remaining
					// line wins, so "# count" followed by "5" sets StageMax to 5.
					if (line.IndexOf("#") == -1) {
						mStageMax = int.Parse(line);
					}
				}
				reader.Close();
			} catch (Exception) {
			}

			// クリア条件を設定
			mClear = new List<int>();
			try {
				reader = new StreamReader(ToFullPath(".clear"));

				// 1行ずつ末尾まで読み込み
				while (0 <= reader.Peek()) {
					line = reader.ReadLine();
					if (line.IndexOf("#") == -1) {
						// Adds one int per remaining line. A non-numeric line throws and ends the
						// loop, keeping the entries read so far.
						mClear.Add(int.Parse(line));
					}
				}
				reader.Close();
			} catch (Exception) {
			}
			
			// ランキング設定
			mRank = new List<string[]>();
			// Each line is stored as its tab-separated fields, and the list is reversed after
			// reading, so the last line of .rank becomes Rank[0].
			try {
				reader = new StreamReader(ToFullPath(".rank"));

				// 1行ずつ末尾まで読み込み
				while (0 <= reader.Peek()) {
					line = reader.ReadLine();
					if (line.IndexOf("#") == -1) {
						mRank.Add(line.Split('\t'));
					}
				}
				reader.Close();
			} catch (Exception) {
			}
			(mRank as List<string[]>).Reverse();
			
			// インフォーメーション設定 (日本語)
			mInfoJa = new List<string[]>();
			// Uses the same line rules as .rank, without the reversal; .info-en below is read the
			// same way.
			try {
				reader = new StreamReader(ToFullPath(".info-ja"));

				// 1行ずつ末尾まで読み込み
				while (0 <= reader.Peek()) {
					line = reader.ReadLine();
					if (line.IndexOf("#") == -1) {
						mInfoJa.Add(line.Split('\t'));
					}
				}
				reader.Close();
			} catch (Exception) {
			}
			
			// インフォーメーション設定 (英語)
			mInfoEn = new List<string[]>();
			try {
				reader = new StreamReader(ToFullPath(".info-en"));

				// 1行ずつ末尾まで読み込み
				while (0 <= reader.Peek()) {
					line = reader.ReadLine();
					if (line.IndexOf("#") == -1) {
						mInfoEn.Add(line.Split('\t'));
					}
				}
				reader.Close();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// ステージ設定をファイルから読み込むメソッド
		/// </summary>
		private void ReadStage() {
			// A fresh list is made on each call, so rows from the previous stage never carry over.
			mData = new List<int[]>();
			try {
				// The file name is a dot plus the one-based stage number in two digits: mStage 0
				// reads ".01" and mStage 11 reads ".12".
				StreamReader reader = new StreamReader(ToFullPath(String.Format(".{0:D2}", mStage + 1)));

				// 1行ずつ末尾まで読み込み
				while (0 <= reader.Peek()) {
					string line = reader.ReadLine();
					if (line.IndexOf("#") == -1) {
						string[] temp = line.Split('\t');
						int[] value = new int[temp.Length];
						for (int j = 0; j < temp.Length; j++) {
							// Every field must parse as an int. One bad field throws and leaves
							// mData holding only the rows before that line.
							value[j] = int.Parse(temp[j]);
						}
						mData.Add(value);
					}
				}
				reader.Close();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// This is not wrapped in a try, so a missing folder makes Directory.GetFiles throw.
		/// Results are ordered by Array.Sort's default string comparison.
		/// </summary>
		private string[] Files(int stage) {
			string file = String.Format("{0:D2}", stage);
			string[] result = Directory.GetFiles(ToFullPath(file));
			Array.Sort(result);
			return result;
		}
	}
}
