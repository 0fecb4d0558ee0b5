using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Event handler for when alarms are changed on the controller
    /// </summary>
    public delegate void AlarmsChangedEventHandler(object sender, EventArgs e);
}
