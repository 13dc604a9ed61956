/*
 * Wraps wav audio, mp3 audio and png/jpg images as counted resources. Each constructor builds its
 * data through the library factory and throws if that returns null, so
 * AbstractResourceManager.Load catches the exception and retries. Dispose frees the data and sets
 * the field to null. After that IsSuccess is false, so Increment and Decrement no longer change
 * the count.
 */
using System;

using FentaLin.Audio;
using FentaLin.Graphics;

namespace Tubo.IO.Resource
{
	/// <summary>
	/// ResAudioWav class.
	/// </summary>
	public class ResAudioWav : AbstractResource
	{
		private DalvitixAudioDataWav mAudio;
		
		internal override object Data {
			get
			{
				return mAudio;
			}
		}
		
		public ResAudioWav(string path)
		:base(path)
		{
			mAudio = DalvitixAudioDataWav.CreateAudioData(path);
			if (!IsSuccess())
			{
				// This exception is caught by AbstractResourceManager.Load, which triggers its
				// retry.
				throw new Exception();
			}
		}
		
		/// <summary>
		/// Setting the field to null makes a second Dispose call do nothing.
		/// </summary>
		public override void Dispose()
		{
			if (mAudio != null)
			{
				mAudio.Dispose();
				mAudio = null;
			}
		}
		
		protected override bool IsSuccess()
		{
			if (mAudio == null)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// ResAudioMp3 class.
	/// </summary>
	public class ResAudioMp3 : AbstractResource
	{
		private DalvitixAudioDataMp3 mAudio;
		
		internal override object Data {
			get
			{
				return mAudio;
			}
		}
		
		public ResAudioMp3(string path)
		:base(path)
		{
			mAudio = DalvitixAudioDataMp3.CreateAudioData(path);
			if (!IsSuccess())
			{
				throw new Exception();
			}
		}
		
		public override void Dispose()
		{
			if (mAudio != null)
			{
				mAudio.Dispose();
				mAudio = null;
			}
		}
		
		protected override bool IsSuccess()
		{
			if (mAudio == null)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// ResImage class.
	/// </summary>
	public class ResImage : AbstractResource
	{
		private DalvitixImage mImage;
		
		internal override object Data {
			get
			{
				return mImage;
			}
		}
		
		public ResImage(string path)
		:base(path)
		{
			mImage = DalvitixImage.CreateImage(path);
			if (!IsSuccess())
			{
				throw new Exception();
			}
		}
		
		public override void Dispose()
		{
			if (mImage != null)
			{
				mImage.Dispose();
				mImage = null;
			}
		}
		
		protected override bool IsSuccess()
		{
			if (mImage == null)
			{
				return false;
			}
			return true;
		}
	}
}
