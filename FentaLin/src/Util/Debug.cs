/*
 * Disables logging: Log discards messages, and IsDebug returns false.
 */
namespace FentaLin.Util
{
	public class Debug
	{
		public static void Log (string log)
		{
			// DO NOTHING
		}
		
		public static bool IsDebug ()
		{
			return false;	
		}
	}
}
