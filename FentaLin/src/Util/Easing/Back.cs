/*
 * Back easing curves that overshoot: In first dips below zero, Out passes c before settling, and
 * InOut does both with s raised 1.525 times.
 */
namespace FentaLin.Util.Easing
{
	public class Back : AbstractEasing
	{
		public override float In (float c, float t, float d)
		{
			float s = 1.70158f;
			return c * (t /= d) * t * ((s + 1.0f) * t - s);
		}
		
		public override float Out (float c, float t, float d)
		{
			float s = 1.70158f;
			return c * ((t = t / d - 1.0f) * t * ((s + 1.0f) * t + s) + 1.0f);
		}
		
		public override float InOut (float c, float t, float d)
		{
			float s = 1.70158f;
			if ((t /= d / 2.0f) < 1.0f) {
				return c / 2.0f * (t * t * (((s *= 1.525f) + 1.0f) * t - s));
			}
			return c / 2.0f * ((t -= 2.0f) * t * (((s *= 1.525f) + 1.0f) * t + s) + 2.0f);
		}
	}
}
