using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// IIoNameListBuilders are how the network model acquires variable names for each
    /// device of interest.  New devices need only to create an IIoNameListBuilder and register
    /// it within the IOManager to support creation of I/O with new devices, otherwise
    /// static code can be removed.
    /// </summary>
    public interface IIoGroupNameListBuilder
    {
 
        /// <summary>
        /// Returns the I/O group names that the network model uses for the given device node.
        /// </summary>
        List<string> GetIoGroups(DeviceNode node);

    }
}
