/*
 * Base for loaded audio; Data returns the platform object, null by default.
 */
using System;

namespace FentaLin.Audio
{
	public abstract class AbstractDalvitixAudioData : IDisposable
	{
		internal virtual Object Data { get { return null; } }

		public abstract void Dispose();
	}
}
