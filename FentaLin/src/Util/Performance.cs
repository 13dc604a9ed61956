/*
 * Measures frame rate and the share of time spent in update and render. Callers mark BeginUpdate,
 * BeginRender and Finish each frame. Finish accumulates counts until half a second of Stopwatch
 * ticks has passed, then publishes averages and starts a new window. Published values are stored
 * as integers multiplied by 100.
 */
using System;
using System.Diagnostics;

namespace FentaLin.Util
{
	public class Performance : IDisposable
	{
		private Stopwatch mStopwatch;
		private long mUpdateFrequency;
		private long mBase;

		private long[] mData = new long[3];
		public float Fps { get { return this.mData[0] / 100.0f; } }
		public float UpdateCost { get { return this.mData[1] / 100.0f; } }
		public float RenderCost { get { return this.mData[2] / 100.0f; } }

		/// <summary>
		/// Slot 0 is the frame count, 1 summed update ticks, 2 summed render ticks, 3 update start,
		/// 4 render start and 5 finish time.
		/// </summary>
		private long[] mDataTemp = new long[6];

		public Performance()
		{
			this.mStopwatch = new Stopwatch();
			this.mStopwatch.Start();
			// Half a second in ticks, since Frequency is ticks per second.
			this.mUpdateFrequency = Stopwatch.Frequency / 2;
			this.mBase = this.mStopwatch.ElapsedTicks;
		}

		public void Dispose()
		{
			this.mStopwatch = null;
		}

		public void BeginUpdate() { this.mDataTemp[3] = this.mStopwatch.ElapsedTicks; }

		public void BeginRender() { this.mDataTemp[4] = this.mStopwatch.ElapsedTicks; }

		public bool Finish()
		{
			bool ret = false;

			++this.mDataTemp[0];
			this.mDataTemp[5] = this.mStopwatch.ElapsedTicks;
			// Update cost runs from update start to render start and render cost from render start
			// to Finish, so BeginUpdate, BeginRender and Finish must be called in that order.
			this.mDataTemp[1] += (this.mDataTemp[4] - this.mDataTemp[3]);
			this.mDataTemp[2] += (this.mDataTemp[5] - this.mDataTemp[4]);

			long now = this.mStopwatch.ElapsedTicks;
			if (this.mBase + this.mUpdateFrequency <= now)
			{
				// With Frequency 1,000,000, 30 frames over 500,000 ticks give 100 * 1,000,000 * 30
				// / 500,000 = 6000, read as 60.00 fps.
				this.mData[0] = 100 * Stopwatch.Frequency * this.mDataTemp[0] / (now - this.mBase);
				// Gives the percent of the window times 100; for example, 100,000 update ticks
				// over 500,000 give 2000, read as 20.00%.
				this.mData[1] = 10000 * this.mDataTemp[1] / (now - this.mBase);
				this.mData[2] = 10000 * this.mDataTemp[2] / (now - this.mBase);

				this.mDataTemp[0] = 0;
				this.mDataTemp[1] = 0;
				this.mDataTemp[2] = 0;

				this.mBase = now;
				ret = true;
			}
			return ret;
		}

		public override string ToString()
		{
			// Shows fps, update and render percentages, managed heap size in MiB, and the
			// generation-0 collection count.
			return string.Format("{0,6:F2}fps {1,6:F2}% {2,6:F2}% {3,6:F3}M[{4}]", this.Fps, this.UpdateCost, this.RenderCost, GC.GetTotalMemory(false) / 1024.0f / 1024.0f, GC.CollectionCount(0));
		}
	}
}
