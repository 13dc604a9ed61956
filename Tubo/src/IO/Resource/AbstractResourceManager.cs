/*
 * A path-keyed dictionary of shared resources. Load creates a resource through the subclass
 * Factory on the first request and only raises its count afterwards. Dispose(name) lowers the
 * count and removes and frees the resource when it reaches zero, while Dispose() frees everything
 * at once.
 */
using System;
using System.Collections.Generic;

using FentaLin.Util;

namespace Tubo.IO.Resource
{
	/// <summary>
	/// AbstractResourceManager class.
	/// </summary>
	public abstract class AbstractResourceManager : Dictionary<string,AbstractResource>, IDisposable
	{
		protected abstract AbstractResource Factory(Request request);
		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public void Dispose()
		{
			foreach (AbstractResource resource in base.Values)
			{
				resource.Dispose();
			}
			base.Clear();
		}
		public void Load(Request request)
		{
			AbstractResource resource = Get(request.Path);
			
			// i is decremented inside the body, so a failing Factory is tried three times (i = 1,
			// 0, -1), with a GC.Collect between tries. After the last failure, nothing is
			// registered and nothing is thrown.
			for (int i = 2; i >= 0; )
			{
				i--;
				
				if (resource == null)
				{
					try
					{
						Entry(Factory(request));
						return;
					}
					catch (Exception ex)
					{
						GC.Collect();
						Debug.Log("Tubo.IO.Resource.AbstractResourceManager.Load: LoadError Path="+request.Path);
						Debug.Log("Tubo.IO.Resource.AbstractResourceManager.Load: Exception\n"+ex);
						continue;
					}
				}
				resource.Increment();
				return;
			}
		}
		/// <summary>
		/// A null result from Factory, such as for an unknown extension, adds nothing and is not
		/// retried.
		/// </summary>
		protected void Entry(AbstractResource res)
		{
			if (res != null)
			{
				if (res.Increment())
				{
					base.Add(res.Name, res);
				}
				else
				{
					res = null;
				}
			}
		}
		public void Dispose(string name)
		{
			AbstractResource resource = Get(name);
			if (resource != null)
			{
				if (resource.Decrement())
				{
					base.Remove(name);
					resource.Dispose();
				}
			}
		}
		public AbstractResource Get(string name)
		{
			if (base.ContainsKey(name))
			{
				return base[name];
			}
			return null;
		}
	}
}
