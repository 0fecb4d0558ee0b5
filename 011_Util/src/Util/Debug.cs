/*
 * Static flags, default off, for printing received and sent messages.
 */
namespace Ixbeza.IEC61131.RMI.Util
{
	public class Debug
	{
		public static bool printRcvMessage = false;
		public static bool printSndMessage = false;
	}
}
