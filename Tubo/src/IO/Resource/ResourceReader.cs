/*
 * Queues load requests and passes them to a resource manager in batches. CreateInstance must be
 * used to create the list, because the constructor leaves it null. Setup must be called before
 * Read.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

using Tubo.Util;

using System.Collections.Generic;

namespace Tubo.IO.Resource
{
	/// <summary>
	/// ResourceReader class.
	/// </summary>
	public class ResourceReader : IDisposable
	{
		private AbstractResourceManager mResourceManager;
		private IList<Request> mRequest;
		public ResourceReader() { }
		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public void Dispose()
		{
			mResourceManager = null;
			if (mRequest != null)
			{
				mRequest.Clear();
				mRequest = null;
			}
		}
		public static ResourceReader CreateInstance()
		{
			ResourceReader instance = new ResourceReader();
			instance.mRequest = new List<Request>();
			return instance;
		}
		public void Setup(AbstractResourceManager manager)
		{
			mResourceManager = manager;
		}
		public void Request(string name)
		{
			mRequest.Add(new Request(name, 0));
		}
		public void Request(string name, int option)
		{
			mRequest.Add(new Request(name, option));
		}
		public int getRequestSize()
		{
			return mRequest.Count;
		}
		/// <summary>
		/// A cnt above 0 and below the pending count limits the batch; any other cnt loads
		/// everything. Requests are taken from the end, so the last one queued loads first. With 5
		/// pending, Read(2) loads 2 and returns 3. It returns -1 when nothing is pending.
		/// </summary>
		public int Read(int cnt)
		{
			int req = mRequest.Count;
			if (0 < cnt && cnt < req)
			{
				req = cnt;
			}
			if (req == 0)
			{
				return -1;
			}
			for (int i = 0; i < req; i++)
			{
				int idx = mRequest.Count-1;
				mResourceManager.Load(mRequest[idx]);
				mRequest.RemoveAt(idx);
			}
			return mRequest.Count;
		}
	}
}
