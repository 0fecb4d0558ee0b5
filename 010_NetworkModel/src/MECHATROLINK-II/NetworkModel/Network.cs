/*
 * Declares delegate types for node, parameter, save and state events. Every delegate except
 * SavedEventHandler takes a sender plus an event-args object, while SavedEventHandler receives
 * only the DeviceNode.
 */
using System;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
    public delegate void NodeAddedEventHandler ( object sender , NodeCompositeModifiedEventArgs e );
    public delegate void NodeRemovedEventHandler ( object sender , NodeCompositeModifiedEventArgs e );
    /// <summary>
    /// Name changes and state sets pass plain EventArgs, so handlers learn nothing beyond the
    /// sender.
    /// </summary>
    public delegate void NodeNameChangedEventHandler ( object sender , EventArgs e );
    public delegate void NodeSettingsChangedEventHandler ( object sender , NodeModifiedEventArgs e );
    public delegate void ParameterValueChangedEventHandler ( object sender , DeviceInstanceParameterChangedEventArgs e );
    public delegate void ParameterValueSetEventHandler ( object sender , ParameterValueSetEventArgs e );
    /// <summary>
    /// There is no sender here; the DeviceNode argument alone identifies what was saved.
    /// </summary>
    public delegate void SavedEventHandler ( DeviceNode node );
    public delegate void StateSetEventHandler ( object sender , EventArgs e );
}
