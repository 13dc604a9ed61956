/*
 * Maps a time in [mStart, mEnd] onto 0..1 progress and returns mValue1 plus the chosen easing
 * curve over the span mValue2 − mValue1. Set must be called first.
 */
using System;

namespace FentaLin.Util.Easing
{
	public class EasingManager : IDisposable
	{
		private AbstractEasing mEasing;
		
		private float mValue1;
		private float mValue2;
		private float mStart;
		private float mEnd;
		
		public EasingManager(AbstractEasing easing)
		{
			mEasing = easing;
		}
		
		public void Dispose()
		{
			if (mEasing != null)
			{
				mEasing = null;
			}
		}
		
		public void Set(float value1, float value2, float start, float end)
		{
			mValue1 = value1;
			mValue2 = value2;
			mStart = start;
			mEnd = end;
		}
		
		public float In(float now)
		{
			float t = 1.0f;
			// From mEnd on, or when the range is empty, progress is 1. Earlier times are not
			// clamped, so t is negative before mStart; e.g. Set(10, 20, 0, 2) with now 1 gives t
			// 0.5.
			if (!(mStart == mEnd) && now < mEnd)
			{
				t = (now - mStart) / (mEnd - mStart);
			}
			return mValue1 + mEasing.In(mValue2 - mValue1, t, 1.0f);
		}
		
		public float Out(float now)
		{
			float t = 1.0f;
			if (!(mStart == mEnd) && now < mEnd)
			{
				t = (now - mStart) / (mEnd - mStart);
			}
			return mValue1 + mEasing.Out(mValue2 - mValue1, t, 1.0f);
		}
		
		public float InOut(float now)
		{
			float t = 1.0f;
			if (!(mStart == mEnd) && now < mEnd)
			{
				t = (now - mStart) / (mEnd - mStart);
			}
			return mValue1 + mEasing.InOut(mValue2 - mValue1, t, 1.0f);
		}
	}
}
