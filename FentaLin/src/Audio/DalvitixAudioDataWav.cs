/*
 * Wraps a platform Sound loaded from a file, so DalvitixAudioPlayer can read it through Data and
 * build a SoundPlayer from it.
 */
using System;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using System.IO;

namespace FentaLin.Audio
{
	public class DalvitixAudioDataWav : AbstractDalvitixAudioData
	{
		private Sound mSound;

		internal override Object Data { get { return this.mSound; } }

		public static DalvitixAudioDataWav CreateAudioData(string fileName)
		{
			// Checks that the file exists first, so a missing path fails with the file name in the
			// exception.
			if (!File.Exists(fileName)) { throw new FileNotFoundException("File not found.", fileName); }

			DalvitixAudioDataWav audioData = new DalvitixAudioDataWav();
			audioData.mSound = new Sound(fileName);
			return audioData;
		}

		public override void Dispose()
		{
			this.mSound.Dispose();
		}
	}
}
