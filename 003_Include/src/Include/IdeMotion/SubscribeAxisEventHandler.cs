/*
 * Declares a public handler signature taking only an axis name.
 */
namespace Ixbeza.IEC61131.IdeMotion
{
    public delegate void SubscribeAxisEventHandler(string axisName);
}
