/*
 * Plays audio clips picked by the SOUND enum through the one player created in the constructor.
 * Each SOUND value is cast to int and used as an index into mSoundFile, so the enum order and the
 * path array order must match one for one. The chosen path is then loaded through the
 * ResourceManager passed to the constructor. Construct once, call playSound or stopSound as
 * needed, and call Dispose to release the player.
 */
using System;
using FentaLin.Audio;
using Tubo.IO.Resource;

namespace Tubo.Audio {
	/// <summary>
	/// Wraps one DalvitixAudioPlayer, so starting any sound replaces whatever was playing before; only
	/// one sound plays at a time.
	/// </summary>
	public class Sound : IDisposable {
		// ------------------------------------------------------------ 基本設定

		// 各 \SOUND ごとの読み込みファイルを設定
		public static string[] mSoundFile = {
			"/Application/res/audio/b02.mp3",
			"/Application/res/audio/s02.wav",
			"/Application/res/audio/s03.wav",
			"/Application/res/audio/j01.wav",
			"/Application/res/audio/s04_a2.wav",
			"/Application/res/audio/s04_b2.wav",
			"/Application/res/audio/s04_c2.wav",
			"/Application/res/audio/s04_e2.wav",
			"/Application/res/audio/s04_f2.wav",
			"/Application/res/audio/s04_g2.wav",
			"/Application/res/audio/s04_h2.wav",
			"/Application/res/audio/s04_k2.wav",
			"/Application/res/audio/s04_l2.wav",
			"/Application/res/audio/s04_n2.wav",
			"/Application/res/audio/s04_o2.wav",
			"/Application/res/audio/s04_p2.wav",
			"/Application/res/audio/s04_q2.wav",
			"/Application/res/audio/s04_s2.wav",
			"/Application/res/audio/s05_c2.wav"
		};

		/// <summary>
		/// Values are indices into mSoundFile: B02 is 0 and maps to the first path, and S05_C2 is
		/// 18 and maps to the last. Inserting a value here without inserting a path at the same
		/// position shifts every later sound.
		/// </summary>
		public enum SOUND {
			B02,
			S02,
			S03,
			J01,

			S04_A2,
			S04_B2,
			S04_C2,
			S04_E2,
			S04_F2,
			S04_G2,
			S04_H2,
			S04_K2,
			S04_L2,
			S04_N2,
			S04_O2,
			S04_P2,
			S04_Q2,
			S04_S2,

			S05_C2
		}

		/// <summary>
		/// Holds a fixed order of thirteen S04 sounds that differs from enum order; for example, F2
		/// comes after Q2 here.
		/// </summary>
		public static SOUND[] mVoiceTable = { SOUND.S04_A2, SOUND.S04_B2, SOUND.S04_C2,
											  SOUND.S04_G2, SOUND.S04_H2, SOUND.S04_K2, SOUND.S04_O2, SOUND.S04_Q2,
											  SOUND.S04_F2, SOUND.S04_L2, SOUND.S04_N2, SOUND.S04_P2, SOUND.S04_S2 };

		// ------------------------------------------------------------ 宣言設定

		ResourceManager mManager;

		DalvitixAudioPlayer mPlayer;

		// ------------------------------------------------------------

		/// <summary>
		/// サウンドクラスのコンストラクタ
		/// </summary>
		public Sound(ResourceManager manager) {
			mManager = manager;

			mPlayer = new DalvitixAudioPlayer();
		}

		/// <summary>
		/// 終了時
		/// </summary>
		public void Dispose() {
			mPlayer.Dispose();
		}

		/// <summary>
		/// サウンドを再生
		/// </summary>
		/// <param name="id">再生するサウンドの番号</param>
		public void playSound(SOUND id) {
			playSound(id, false);
		}

		/// <summary>
		/// ループのサウンド再生メソッド
		/// </summary>
		/// <param name="id">再生するサウンドの番号</param>
		/// <param name="flag">trueならループ再生</param>
		public void playSound(SOUND id, bool flag) {
			// (int)id indexes mSoundFile, so an id outside 0..18 throws IndexOutOfRangeException.
			AbstractDalvitixAudioData data = mManager.GetAudio(mSoundFile[(int)id]);

			// Loop and volume are set on every call because the same player is reused for every
			// sound. The one-argument overload passes false for loop.
			mPlayer.SetAudio(data).SetLoop(flag).SetVolume(1.0f);
			mPlayer.Play();
		}

		/// <summary>
		/// サウンドを止める
		/// </summary>
		public void stopSound() {
			mPlayer.Stop();
		}
	}
}
