/*
 * Lists six configuration kinds: Hardware, Axis, IO, ServoNet, UserData and TaskData.
 */
namespace Ixbeza.IEC61131.IdeUtil
{
	public enum ConfigFile
	{
		Hardware, Axis, IO, ServoNet, UserData, TaskData
	}
}
