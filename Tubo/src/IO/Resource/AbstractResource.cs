/*
 * Base for a loaded asset that is shared by reference count and keyed by its path. The extension
 * is taken from the path in lower case. Increment and Decrement report only the moves from 0 to 1
 * and from 1 to 0, so the manager registers or frees a resource only at those points. Subclasses
 * supply IsSuccess and Data.
 */
using System;

using FentaLin.Util;

namespace Tubo.IO.Resource
{
	/// <summary>
	/// AbstractResource class.
	/// </summary>
	public abstract class AbstractResource : IDisposable
	{
		/// <summary>
		/// The number of outstanding loads. It only changes while IsSuccess is true.
		/// </summary>
		private int mLoadCount;
		private string mName;
		private string mExtension;
		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public abstract void Dispose();
		/// <summary>
		/// 読み込みに成功しているかを返します.
		/// </summary>
		/// <returns><c>true</c>, if success was ised, <c>false</c> otherwise.</returns>
		protected abstract bool IsSuccess();
		/// <summary>
		/// mDataのゲッタです.
		/// </summary>
		/// <value>The data.</value>
		internal virtual object Data
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// mNameのゲッタです.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return mName;
			}
		}
		/// <summary>
		/// mExtensionのゲッタです.
		/// </summary>
		/// <value>The extension.</value>
		public string Extension
		{
			get
			{
				return mExtension;
			}
		}
		/// <summary>
		/// コンストラクタです.
		/// </summary>
		/// <param name="name">リソースへのパス.</param>
		public AbstractResource(string name)
		{
			mLoadCount = 0;
			mName = name;
			mExtension = ToExtension(name);
		}
		/// <summary>
		/// Returns true only on the first successful load. Later calls just raise the count, and a
		/// failed resource leaves the count unchanged and returns false.
		/// </summary>
		public bool Increment()
		{
			if (IsSuccess())
			{
				mLoadCount++;
				if (mLoadCount == 1)
				{
					Debug.Log("Tubo.IO.Resource.AbstractResource.Increment: Load Path="+mName);
					return true;
				}
				Debug.Log("Tubo.IO.Resource.AbstractResource.Increment: LoadSkip Path="+mName);
			}
			return false;
		}
		/// <summary>
		/// Returns true only when the count falls to exactly 0, telling the caller to free the
		/// resource.
		/// </summary>
		public bool Decrement()
		{
			if (IsSuccess())
			{
				mLoadCount--;
				if (mLoadCount == 0)
				{
					Debug.Log("Tubo.IO.Resource.AbstractResource.Decrement: Dispose Path="+mName);
					return true;
				}
				Debug.Log("Tubo.IO.Resource.AbstractResource.Decrement: DisposeSkip Path="+mName);
			}
			return false;
		}
		public override string ToString()
		{
			return "Count="+mLoadCount+" Path="+mName+" Extension="+mExtension;
		}
		/// <summary>
		/// Cuts at the last dot: "a/b.c.png" gives "a/b.c". A name with no dot is returned
		/// unchanged.
		/// </summary>
		public static string ToName(string name)
		{
			int idx = name.LastIndexOf(".");
			if (idx != -1)
			{
				return name.Substring(0, idx);
			}
			return name;
		}
		/// <summary>
		/// "img.PNG" gives "png"; a name with no dot gives an empty string.
		/// </summary>
		public static string ToExtension(string name)
		{
			int idx = name.LastIndexOf(".");
			if (idx != -1)
			{
				return name.Substring(idx+1).ToLower();
			}
			return "";
		}
	}
}
