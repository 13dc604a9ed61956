/*
 * Elastic easing: a sine wave with a period of 0.3 of d (0.45 in InOut) is scaled by c. It is also
 * scaled by 2^(10(t−1)), growing in In, or by 2^(−10t), decaying around c in Out.
 */
using System;

namespace FentaLin.Util.Easing
{
	public class Elastic : AbstractEasing
	{
		public override float In (float c, float t, float d)
		{
			float a;
			float p;
			float s;
			
			// The ends are returned exactly: 0 at t 0, and c once t/d equals 1.
			if (t == 0.0f) {
				return 0.0f;
			} else if ((t /= d) == 1.0f) {
				return c;
			}
			
			a = d * 0.3f;
			p = c;
			s = a / 4.0f;
			return -(p * (float)Math.Pow(2.0f, 10.0f * (t -= 1.0f)) * (float)Math.Sin((t * d - s) * (2.0f * (float)Math.PI) / a));
		}
		
		public override float Out (float c, float t, float d)
		{
			float a;
			float p;
			float s;
			
			if (t == 0.0f) {
				return 0.0f;
			} else if ((t /= d) == 1.0f) {
				return c;
			}
			
			a = d * 0.3f;
			p = c;
			s = a / 4.0f;
			// E.g. c 1, d 1, t 0.5 gives 1/32 × sin(8.90) + 1 = 1.0156, just past the target.
			return p * (float)Math.Pow(2.0f, -10.0f * t) * (float)Math.Sin((t * d - s) * (2.0f * (float)Math.PI) / a) + c;
		}
		
		public override float InOut (float c, float t, float d)
		{
			float a;
			float p;
			float s;
			
			if (t == 0.0f) {
				return 0.0f;
			}
			else if ((t /= d / 2.0f) == 2.0f) {
				return c;
			}
			
			a = d * (0.3f * 1.5f);
			p = c;
			s = a / 4.0f;
			if (t < 1.0f) {
				return -0.5f * (p * (float)Math.Pow(2.0f, 10.0f * (t -= 1.0f)) * (float)Math.Sin((t * d - s) * (2.0f * (float)Math.PI) / a));
			}
			return p * (float)Math.Pow(2.0f, -10.0f * (t -= 1.0f)) * (float)Math.Sin((t * d - s) * (2.0f * (float)Math.PI) / a) * 0.5f + c;
		}
	}
}
