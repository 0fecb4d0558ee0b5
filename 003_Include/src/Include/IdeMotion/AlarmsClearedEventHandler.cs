using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Event handler for when alarms are cleared on the controller
    /// </summary>
    public delegate void AlarmsClearedEventHandler(object sender, EventArgs e);
}
