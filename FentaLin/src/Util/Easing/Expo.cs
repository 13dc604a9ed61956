/*
 * Exponential easing based on 2^(10(t/d − 1)). The formulas never reach exactly 0 or c and would
 * leave c/1024 at the ends, so t 0 and t d are returned exactly.
 */
using System;

namespace FentaLin.Util.Easing
{
	public class Expo : AbstractEasing
	{
		public override float In (float c, float t, float d)
		{
			return (t == 0.0f) ? 0.0f : c * (float)Math.Pow(2.0f, 10.0f * (t / d - 1.0f));
		}
		
		public override float Out (float c, float t, float d)
		{
			return (t == d) ? c : c * (-(float)Math.Pow(2.0f, -10.0f * t / d) + 1.0f);
		}
		
		public override float InOut (float c, float t, float d)
		{
			if (t == 0.0f) {
				return 0.0f;
			} else if (t == d) {
				return c;
			} else if ((t /= d / 2.0f) < 1.0f) {
				return c / 2.0f * (float)Math.Pow(2.0f, 10.0f * (t - 1.0f));
			}
			return c / 2.0f * (-(float)Math.Pow(2.0f, -10.0f * --t) + 2.0f);
		}
	}
}
