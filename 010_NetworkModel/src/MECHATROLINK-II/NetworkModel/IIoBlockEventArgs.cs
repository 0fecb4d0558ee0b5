using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Delegate declaration for an IO block value changed event handler. 
    /// </summary>
    public delegate void IoBlockValueChangedEventHandler(object sender, IoBlockEventArgs e);

}
