/*
 * Typed anchor with nine positions, each combining a horizontal part (L, H, R) with a vertical
 * part (B, V, T). ToAnchorX and ToAnchorY turn an anchored point into the corner with the smallest
 * x and y, for drawing code to use.
 */
namespace FentaLin.Graphics
{
	public struct DalvitixAnchor
	{
		/// <summary>
		/// default(DalvitixAnchor) holds LB, the first member.
		/// </summary>
		private enum Anchor
		{
			LB, LV, LT, HB, HV, HT, RB, RV, RT
		}

		private readonly Anchor mAnchor;

		public static DalvitixAnchor LB { get { return new DalvitixAnchor(Anchor.LB); } }
		public static DalvitixAnchor LV { get { return new DalvitixAnchor(Anchor.LV); } }
		public static DalvitixAnchor LT { get { return new DalvitixAnchor(Anchor.LT); } }
		public static DalvitixAnchor HB { get { return new DalvitixAnchor(Anchor.HB); } }
		public static DalvitixAnchor HV { get { return new DalvitixAnchor(Anchor.HV); } }
		public static DalvitixAnchor HT { get { return new DalvitixAnchor(Anchor.HT); } }
		public static DalvitixAnchor RB { get { return new DalvitixAnchor(Anchor.RB); } }
		public static DalvitixAnchor RV { get { return new DalvitixAnchor(Anchor.RV); } }
		public static DalvitixAnchor RT { get { return new DalvitixAnchor(Anchor.RT); } }

		private DalvitixAnchor(Anchor anchor) { this.mAnchor = anchor; }

		public static float ToAnchorX(float x, float w, DalvitixAnchor a)
		{
			// H subtracts half the width, R the full width and L nothing; for example, x 100 and w
			// 40 with HV give 80.
			if (a.mAnchor == Anchor.HT || a.mAnchor == Anchor.HV || a.mAnchor == Anchor.HB) { return x - w / 2.0f; }
			if (a.mAnchor == Anchor.RT || a.mAnchor == Anchor.RV || a.mAnchor == Anchor.RB) { return x - w; }
			return x;
		}

		public static float ToAnchorY(float y, float h, DalvitixAnchor a)
		{
			// V subtracts half the height, T the full height and B nothing; for example, y 50 and
			// h 20 with LT give 30.
			if (a.mAnchor == Anchor.LV || a.mAnchor == Anchor.HV || a.mAnchor == Anchor.RV) { return y - h / 2.0f; }
			if (a.mAnchor == Anchor.LT || a.mAnchor == Anchor.HT || a.mAnchor == Anchor.RT) { return y - h; }
			return y;
		}
	}
}
