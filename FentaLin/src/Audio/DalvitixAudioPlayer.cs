/*
 * SetAudio picks the player by the runtime type of the audio's Data: a Bgm gets a BgmPlayer and a
 * Sound gets a SoundPlayer. At most one player is live at a time. Every other method forwards to
 * whichever player is non-null, so calls on an empty player do nothing. Setters return this for
 * chaining.
 */
using System;
using Sce.PlayStation.Core.Audio;

namespace FentaLin.Audio
{
	public class DalvitixAudioPlayer : IDisposable
	{
		private BgmPlayer mBgmPlayer;
		private SoundPlayer mSoundPlayer;

		/// <summary>
		/// Stops each player before disposing it, and can be called repeatedly because each field
		/// is nulled after release.
		/// </summary>
		public void Dispose()
		{
			if (this.mBgmPlayer != null)
			{
				this.mBgmPlayer.Stop();
				this.mBgmPlayer.Dispose();
				this.mBgmPlayer = null;
			}

			if (this.mSoundPlayer != null)
			{
				this.mSoundPlayer.Stop();
				this.mSoundPlayer.Dispose();
				this.mSoundPlayer = null;
			}
		}

		public DalvitixAudioPlayer SetAudio(AbstractDalvitixAudioData audio)
		{
			// Releases any previous player first, so switching audio never leaves two players
			// playing.
			Dispose();

			object data = audio.Data;
			// Returns null rather than this when the audio has no data, so a chained call on the
			// result needs a null check; the player is left empty.
			if (data == null) { return null; }

			// Data of any other type leaves both players null and still returns this.
			if (data is Bgm) { this.mBgmPlayer = (data as Bgm).CreatePlayer(); }
			if (data is Sound) { this.mSoundPlayer = (data as Sound).CreatePlayer(); }

			return this;
		}

		public DalvitixAudioPlayer SetLoop(bool loop)
		{
			if (this.mBgmPlayer != null) { this.mBgmPlayer.Loop = loop; }
			if (this.mSoundPlayer != null) { this.mSoundPlayer.Loop = loop; }

			return this;
		}

		public DalvitixAudioPlayer SetVolume(float volume)
		{
			if (this.mBgmPlayer != null) { this.mBgmPlayer.Volume = volume; }
			if (this.mSoundPlayer != null) { this.mSoundPlayer.Volume = volume; }

			return this;
		}

		public void Play()
		{
			if (this.mBgmPlayer != null) { this.mBgmPlayer.Play(); }
			if (this.mSoundPlayer != null) { this.mSoundPlayer.Play(); }
		}

		public void Stop()
		{
			if (this.mBgmPlayer != null) { this.mBgmPlayer.Stop(); }
			if (this.mSoundPlayer != null) { this.mSoundPlayer.Stop(); }
		}
	}
}
