/*
 * Sine easing uses a quarter wave for In and Out and a half cosine for InOut; e.g. Out at t = d/2
 * gives about 0.707c.
 */
using System;

namespace FentaLin.Util.Easing
{
	public class Sine : AbstractEasing
	{
		public override float In (float c, float t, float d)
		{
			return -c * (float)Math.Cos(t / d * (Math.PI / 2.0f)) + c;
		}
		
		public override float Out (float c, float t, float d)
		{
			return c * (float)Math.Sin(t / d * (Math.PI / 2.0f));
		}
		
		public override float InOut (float c, float t, float d)
		{
			return -c / 2.0f * ((float)Math.Cos(Math.PI * t / d) - 1.0f);
		}
	}
}
