/*
 * Fifth-power easing; InOut scales each half by c/2, and e.g. In at t = d/2 returns c/32.
 */
namespace FentaLin.Util.Easing
{
	public class Quint : AbstractEasing
	{
		public override float In (float c, float t, float d)
		{
			return c * (t /= d) * t * t * t * t;
		}
		
		public override float Out (float c, float t, float d)
		{
			return c * ((t = t / d - 1.0f) * t * t * t * t + 1.0f);
		}
		
		public override float InOut (float c, float t, float d)
		{
			if ((t /= d / 2.0f) < 1.0f) {
				return c / 2.0f * t * t * t * t * t;
			}
			return c / 2.0f * ((t -= 2.0f) * t * t * t * t + 2.0f);
		}
	}
}
