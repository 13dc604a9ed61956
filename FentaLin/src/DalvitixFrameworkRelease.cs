/*
 * Creates this subclass as the shared DalvitixFramework instance in mInstance.
 */
namespace FentaLin
{
	public class DalvitixFrameworkRelease : DalvitixFramework
	{
		public static void CreateInstance ()
		{
			mInstance = new DalvitixFrameworkRelease();
		}
	}
}
