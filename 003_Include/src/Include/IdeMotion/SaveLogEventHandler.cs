using Ixbeza.IEC61131.IdeMotion.TestMove;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// EventHandler for a log being written (tuning)
    /// </summary>
    public delegate void SaveLogEventHandler(object sender, TestMoveEventArgs e);
}
