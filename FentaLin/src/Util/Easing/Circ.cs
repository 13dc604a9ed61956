/*
 * Circular easing built from quarter circles. Sqrt needs t within 0..d, because outside that range
 * its argument goes negative and the result is NaN.
 */
using System;

namespace FentaLin.Util.Easing
{
	public class Circ : AbstractEasing
	{
		public override float In (float c, float t, float d)
		{
			return -c * ((float)Math.Sqrt(1.0f - (t /= d) * t) - 1.0f);
		}
		
		public override float Out (float c, float t, float d)
		{
			return c * (float)Math.Sqrt(1.0f - (t = t / d - 1.0f) * t);
		}
		
		public override float InOut (float c, float t, float d)
		{
			if ((t /= d / 2.0f) < 1.0f) {
				return -c / 2.0f * ((float)Math.Sqrt(1.0f - t * t) - 1.0f);
			}
			return c / 2.0f * ((float)Math.Sqrt(1.0f - (t -= 2.0f) * t) + 1.0f);
		}
	}
}
