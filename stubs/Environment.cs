// Stand-in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Environment.
using System;

namespace Sce.PlayStation.Core.Environment
{
	public enum CommonDialogState { None, Running, Finished }
	public enum CommonDialogResult { OK, Cancelled, Error }

	public static class SystemEvents
	{
		public static void CheckEvents() { }
	}

	public static class SystemParameters
	{
		/// <summary>"ja-JP" when LANG starts with "ja", else "en-US".</summary>
		public static string Language
		{
			get
			{
				string lang = System.Environment.GetEnvironmentVariable("LANG");
				return (lang != null && lang.StartsWith("ja")) ? "ja-JP" : "en-US";
			}
		}
	}

	public static class Shell
	{
		public struct Action
		{
			public string Url;
			public static Action BrowserAction(string url) { return new Action() { Url = url }; }
		}

		/// <summary>The system browser cannot be had: the URL it would open is printed.</summary>
		public static void Execute(ref Action action)
		{
			Console.WriteLine("browser: " + action.Url);
		}
	}
}
