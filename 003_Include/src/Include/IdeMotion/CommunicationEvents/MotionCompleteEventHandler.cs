/*
 * Declares an internal handler signature taking a sender and plain EventArgs.
 */
using System;

namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    internal delegate void MotionCompleteEventHandler(object sender, EventArgs e);
}
