using System;
using FentaLin;
using FentaLin.Network;
using FentaLin.Screen;

namespace FentaLin.Example
{
	/// <summary>
	/// Runs the debug framework with one screen that downloads the URL given as the argument,
	/// prints the status code and the byte count, or that it failed, and stops when it is over.
	/// </summary>
	public class DownloadExample : AbstractScreen
	{
		private HttpDownload mDownload;

		public DownloadExample(string url) : base("download")
		{
			mDownload = new HttpDownload();
			mDownload.Start(url);
		}

		public override void Dispose()
		{
			mDownload.Dispose();
		}

		public override void Update()
		{
			if (mDownload.IsBusy)
			{
				return;
			}

			DalvitixFramework.Instance.Abort();
			if (mDownload.IsError)
			{
				// The framework passes this to the overlay, which shows its lines in the last frame.
				throw new Exception("download failed" + (mDownload.HttpWebResponse == null ? "" : ": " + (int)mDownload.HttpWebResponse.StatusCode));
			}
			Console.WriteLine("download: " + (int)mDownload.HttpWebResponse.StatusCode + " " + mDownload.Stream.Length + " bytes");
		}

		public override void Render()
		{
		}

		public static void Main(string[] args)
		{
			DalvitixFrameworkDebug.CreateInstance("example 1.0");
			DalvitixFramework.Instance.List.Add(new DownloadExample(args[0]));
			DalvitixFramework.Instance.Run();
		}
	}
}
