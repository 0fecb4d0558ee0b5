using System;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
        /// <summary>
    /// EventHandler for ControllerConnected event
    /// </summary>
    internal delegate void ControllerConnectedEventHandler(object sender, EventArgs e);
}
