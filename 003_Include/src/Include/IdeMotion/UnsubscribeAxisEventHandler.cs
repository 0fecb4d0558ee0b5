/*
 * Declares a public handler signature receiving one axis name, returning nothing.
 */
namespace Ixbeza.IEC61131.IdeMotion
{
    public delegate void UnsubscribeAxisEventHandler(string axisName);
}
