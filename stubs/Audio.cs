// Stand-in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Audio. Nothing is played: the
// players print "sound: play FILE" (with "loop" when looping) and "sound: stop FILE".
using System;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public class AudioPlayer : IDisposable
	{
		private string mFileName;
		private bool mPlaying;
		public bool Loop { get; set; }
		/// <summary>
		/// Volume is stored but never read in this stub, unlike the runtime, where it sets the
		/// playback level.
		/// </summary>
		public float Volume { get; set; }

		internal AudioPlayer(string fileName) { mFileName = Path.GetFileName(fileName); }

		public void Play()
		{
			mPlaying = true;
			Console.WriteLine("sound: play " + mFileName + (Loop ? " loop" : ""));
		}

		public void Stop()
		{
			if (mPlaying) { Console.WriteLine("sound: stop " + mFileName); }
			mPlaying = false;
		}

		public void Dispose() { }
	}

	public class BgmPlayer : AudioPlayer
	{
		internal BgmPlayer(string fileName) : base(fileName) { }
	}

	public class SoundPlayer : AudioPlayer
	{
		internal SoundPlayer(string fileName) : base(fileName) { }
	}

	public class Bgm : IDisposable
	{
		private string mFileName;
		public Bgm(string fileName) { mFileName = fileName; }
		public BgmPlayer CreatePlayer() { return new BgmPlayer(mFileName); }
		public void Dispose() { }
	}

	public class Sound : IDisposable
	{
		private string mFileName;
		public Sound(string fileName) { mFileName = fileName; }
		public SoundPlayer CreatePlayer() { return new SoundPlayer(mFileName); }
		public void Dispose() { }
	}
}
