// Stand-in for the PlayStation Mobile runtime: Sce.PlayStation.Core.Input, driven by a touch script
// on standard input, one line a frame: "down X Y", "move X Y", "up", "tilt AX AY AZ", or an empty
// line for a frame with no change. X and Y are pixels of the 960x544 screen, origin top-left.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Sce.PlayStation.Core.Input
{
	public enum TouchStatus { None, Down, Up, Move, Canceled }

	public struct TouchData
	{
		public int ID;
		public TouchStatus Status;
		/// <summary>Normalised from the screen centre, -0.5..0.5, Y downward.</summary>
		public float X, Y;
	}

	public struct MotionData
	{
		public Vector3 Acceleration;
	}

	public static class Touch
	{
		private static ConcurrentQueue<string> sLines = new ConcurrentQueue<string>();
		private static Thread sReader;
		private static bool sDown;
		private static bool sPressed;
		private static bool sReleased;
		private static float sX, sY;

		/// <summary>Adds one line of touch script, as if read from standard input.</summary>
		public static void Feed(string line)
		{
			sLines.Enqueue(line);
		}

		/// <summary>Lifts the finger and drops every line not yet used.</summary>
		public static void Reset()
		{
			string line;
			while (sLines.TryDequeue(out line)) { }
			sDown = false;
			sReleased = false;
			Motion.Acceleration = new Vector3(0.0f, 0.0f, -1.0f);
		}

		public static List<TouchData> GetData(int deviceIndex)
		{
			if (sReader == null)
			{
				// Standard input is read on its own thread, so a frame never waits for a line.
				sReader = new Thread(() => {
					string read;
					while ((read = Console.In.ReadLine()) != null) { sLines.Enqueue(read); }
				});
				sReader.IsBackground = true;
				sReader.Start();
			}

			sReleased = false;
			string line;
			if (sLines.TryDequeue(out line)) { Apply(line); }

			List<TouchData> list = new List<TouchData>();
			if (sDown || sReleased)
			{
				TouchData data = new TouchData();
				data.Status = sReleased ? TouchStatus.Up : (sPressed ? TouchStatus.Down : TouchStatus.Move);
				data.X = sX / 960.0f - 0.5f;
				data.Y = sY / 544.0f - 0.5f;
				list.Add(data);
			}
			sPressed = false;
			return list;
		}

		private static void Apply(string line)
		{
			string[] word = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) { return; }
			switch (word[0])
			{
			case "down":
				sPressed = true;
				sDown = true;
				sX = Parse(word[1]);
				sY = Parse(word[2]);
				break;
			case "move":
				sX = Parse(word[1]);
				sY = Parse(word[2]);
				break;
			case "up":
				if (sDown) { sReleased = true; }
				sDown = false;
				break;
			case "tilt":
				Motion.Acceleration = new Vector3(Parse(word[1]), Parse(word[2]), Parse(word[3]));
				break;
			}
		}

		private static float Parse(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}
	}

	public static class Motion
	{
		internal static Vector3 Acceleration = new Vector3(0.0f, 0.0f, -1.0f);

		public static MotionData GetData(int deviceIndex)
		{
			MotionData data = new MotionData();
			data.Acceleration = Acceleration;
			return data;
		}
	}
}
