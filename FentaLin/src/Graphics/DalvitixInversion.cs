/*
 * Typed flip mode for image drawing with four values. IsHorizontal is true for H and HV, and
 * IsVertical for V and HV, so HV flips both axes. default(DalvitixInversion) is NONE, the first
 * enum member.
 */
namespace FentaLin.Graphics
{
	public struct DalvitixInversion
	{
		private enum Inversion
		{
			NONE, H, V, HV
		}

		private readonly Inversion mInversion;

		public static DalvitixInversion NONE { get { return new DalvitixInversion(Inversion.NONE); } }
		public static DalvitixInversion H { get { return new DalvitixInversion(Inversion.H); } }
		public static DalvitixInversion V { get { return new DalvitixInversion(Inversion.V); } }
		public static DalvitixInversion HV { get { return new DalvitixInversion(Inversion.HV); } }

		private DalvitixInversion(Inversion inversion) { this.mInversion = inversion; }

		public static bool IsHorizontal(DalvitixInversion inversion) { return inversion.mInversion == Inversion.H || inversion.mInversion == Inversion.HV; }
		public static bool IsVertical(DalvitixInversion inversion) { return inversion.mInversion == Inversion.V || inversion.mInversion == Inversion.HV; }
	}
}
