/*
 * Wraps a platform Bgm loaded from a file, so DalvitixAudioPlayer can read it through Data and
 * build a BgmPlayer from it.
 */
using System;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using System.IO;

namespace FentaLin.Audio
{
	public class DalvitixAudioDataMp3 : AbstractDalvitixAudioData
	{
		private Bgm mBgm;

		internal override Object Data { get { return this.mBgm; } }

		public static DalvitixAudioDataMp3 CreateAudioData(string fileName)
		{
			// Checks that the file exists first, so a missing path fails with the file name in the
			// exception.
			if (!File.Exists(fileName)) { throw new FileNotFoundException("File not found.", fileName); }

			DalvitixAudioDataMp3 audioData = new DalvitixAudioDataMp3();
			audioData.mBgm = new Bgm(fileName);
			return audioData;
		}

		public override void Dispose()
		{
			this.mBgm.Dispose();
		}
	}
}
