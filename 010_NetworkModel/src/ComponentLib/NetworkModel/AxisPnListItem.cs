/*
 * Declares the callback type for changes identified only by an axis name.
 */
namespace Ixbeza.IEC61131.NetworkModel 
{
    public delegate void AxisPnChangedEventHandler(string axisName);
}
