/*
 * Easing curves expressed as offsets from a start value. Each function gives 0 at t = 0 and c at t
 * = d. In accelerates, Out decelerates, and InOut switches from one to the other at d/2. d must be
 * nonzero.
 */
namespace FentaLin.Util.Easing
{
	/// <summary>
	/// c<=>_vec, t<=>_time, d<=>_duration
	/// </summary>
	public abstract class AbstractEasing
	{
		public abstract float In(float c, float t, float d);
		public abstract float Out(float c, float t, float d);
		public abstract float InOut(float c, float t, float d);
	}

	public class Quad : AbstractEasing
	{
		/// <summary>
		/// With c 100, t 5 and d 10, In gives 100 * 0.5 * 0.5 = 25 and Out gives -100 * 0.5 * -1.5
		/// = 75.
		/// </summary>
		public override float In(float c, float t, float d) { return c * (t /= d) * t; }
		public override float Out(float c, float t, float d) { return -c * (t /= d) * (t - 2.0f); }
		/// <summary>
		/// With c 100 and d 10, at t 5 the value t / (d/2) is 1, so the second branch runs: --t
		/// gives 0, then 0 * -2 - 1 = -1, and the result is 50.
		/// </summary>
		public override float InOut(float c, float t, float d) { return ((t /= d / 2.0f) < 1.0f) ? c / 2.0f * t * t : -c / 2.0f * ((--t) * (t - 2.0f) - 1.0f); }
	}

	public class Cubic : AbstractEasing
	{
		public override float In(float c, float t, float d) { return c * (t /= d) * t * t; }
		/// <summary>
		/// At t/d = 0.5, t becomes -0.5, so the result is 100 * (-0.125 + 1) = 87.5 for c 100.
		/// </summary>
		public override float Out(float c, float t, float d) { return c * ((t = t / d - 1.0f) * t * t + 1.0f); }
		public override float InOut(float c, float t, float d) { return ((t /= d / 2.0f) < 1.0f) ? c / 2.0f * t * t * t : c / 2.0f * ((t -= 2.0f) * t * t + 2.0f); }
	}

	public class Quart : AbstractEasing
	{
		public override float In(float c, float t, float d) { return c * (t /= d) * t * t * t; }
		public override float Out(float c, float t, float d) { return -c * ((t = t / d - 1.0f) * t * t * t - 1.0f); }
		public override float InOut(float c, float t, float d) { return ((t /= d / 2.0f) < 1.0f) ? c / 2.0f * t * t * t * t : -c / 2.0f * ((t -= 2.0f) * t * t * t - 2.0f); }
	}
}
