using System.Diagnostics;
using Microsoft.VisualBasic; //To use AppActivate

namespace Ixbeza.IEC61131.IdeUtil
{
    public static class ApplicationManager
    {
        /// <summary>
        /// Brings this process's window to the front; AppActivate is given the process id.
        /// </summary>
        public static void Activate()
        {
            //Bring the current focus into the IDE.
            Interaction.AppActivate(Process.GetCurrentProcess().Id);
        }
    }
}
