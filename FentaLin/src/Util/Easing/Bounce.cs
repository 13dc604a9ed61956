/*
 * Bounce easing: Out joins four parabolic arcs that each meet c at their ends. In plays Out
 * backwards in time, and InOut runs In then Out at double speed, each over half of c.
 */
namespace FentaLin.Util.Easing
{
	public class Bounce : AbstractEasing
	{
		public override float In (float c, float t, float d)
		{
			return c - Out(c, d - t, d);
		}
		
		public override float Out (float c, float t, float d)
		{
			if ((t /= d) < (1.0f / 2.75f)) {
				return c * (7.5625f * t * t);
			} else if (t < 2.0f / 2.75f) {
				return c * (7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f);
			} else if (t < 2.5 / 2.75) {
				return c * (7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f);
			}
			return c * (7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f);
		}
		
		public override float InOut (float c, float t, float d)
		{
			if (t < d / 2.0f) {
				return In(c, t * 2.0f, d) * 0.5f;
			}
			return Out(c, t * 2.0f - d, d) * 0.5f + c * 0.5f;
		}
	}
}
