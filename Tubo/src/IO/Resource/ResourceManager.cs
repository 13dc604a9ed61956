using System;

using FentaLin.Audio;
using FentaLin.Graphics;
using FentaLin.Util;

namespace Tubo.IO.Resource
{
	/// <summary>
	/// ResourceManager class.
	/// </summary>
	public class ResourceManager : AbstractResourceManager
	{
		/// <summary>
		/// コンストラクタです.
		/// </summary>
		public ResourceManager()
		{
		}
		/// <summary>
		/// インスタンス生成.
		/// </summary>
		public static ResourceManager CreateInstance()
		{
			return new ResourceManager();
		}
		/// <summary>
		/// Chooses the resource type from the extension; other extensions give null and nothing is
		/// loaded.
		/// </summary>
		protected override AbstractResource Factory(Request request)
		{
			string extension = AbstractResource.ToExtension(request.Path);
			if (extension != null)
			{
				if (extension.Equals("png") || extension.Equals("jpg"))
				{
					return new ResImage(request.Path);
				}
				if (extension.Equals("mp3"))
				{
					return new ResAudioMp3(request.Path);
				}
				if (extension.Equals("wav"))
				{
					return new ResAudioWav(request.Path);
				}
			}
			return null;
		}
		/// <summary>
		/// Loads on demand if the name was never requested; if that load fails, null is returned.
		/// </summary>
		public DalvitixImage GetImage(string name)
		{
			AbstractResource resource = Get(name);
			if (resource == null)
			{
				Debug.Log("Tubo.IO.Resource.ResourceManager.GetImage: NotLoaded Path="+name);
				Load(new Request(name, 0));
				resource = Get(name);
			}
			// Returns null when the name refers to a non-image resource or to none.
			if (resource != null && (resource.Extension.Equals("png") || resource.Extension.Equals("jpg")))
			{
				return resource.Data as DalvitixImage;
			}
			return null;
		}
		public AbstractDalvitixAudioData GetAudio(string name)
		{
			AbstractResource resource = Get(name);
			if (resource == null)
			{
				Debug.Log("Tubo.IO.Resource.ResourceManager.GetAudio: NotLoaded Path="+name);
				Load(new Request(name, 0));
				resource = Get(name);
			}
			// Returns null when the name refers to a non-audio resource or to none.
			if (resource != null && (resource.Extension.Equals("mp3") || resource.Extension.Equals("wav")))
			{
				return resource.Data as AbstractDalvitixAudioData;
			}
			return null;
		}
		public void DebugTrace()
		{
			foreach (AbstractResource resource in base.Values)
			{
				Debug.Log("Tubo.IO.Resource.ResourceManager.DebugTrace: "+resource);
			}
		}
	}
}
