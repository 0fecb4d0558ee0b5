/*
 * Implements the ADELib add-in and up/download observer interfaces by forwarding each callback to
 * one ProjectAddIn created in the constructor. Arguments pass straight through, and ref parameters
 * stay by reference, so the inner object's changes reach the host.
 */
using System;
using GalroDex;

namespace GaltaDor
{
    public class ExpressAddIn : ADELib.IAdeAddIn, ADELib.IAdeUpDownloadObserver
    {
        private ProjectAddIn addIn_;

        public ExpressAddIn()
        {
            addIn_ = new ProjectAddIn();
        }
        public void OnAddInsUpdate(ref Array Custom)
        {
            addIn_.OnAddInsUpdate(ref Custom);
        }

        public void OnBeginShutdown(ref Array Custom)
        {
            addIn_.OnBeginShutdown(ref Custom);
        }

        public void OnConnection(object Application, ADELib.AdeConnectMode ConnectMode, object AddInInst, ref Array Custom)
        {
            addIn_.OnConnection(Application, ConnectMode, AddInInst, ref Custom);
        }        

        public void OnDisconnection(ADELib.AdeDisconnectMode RemoveMode, ref Array Custom)
        {
            addIn_.OnDisconnection(RemoveMode, ref Custom);
        }

        public void OnStartupComplete(ref Array Custom)
        {
            // The only forwarded call that adds data: this object's ToString() text.
            addIn_.OnStartupComplete(ref Custom, ToString());
        }               

        public void BeforeLoad(ADELib.AdeLoadDirection Direction, ADELib.AdeUpDownloadType DownloadType, object NewObject, ref bool Cancel)
        {
            // Because Cancel is passed by ref, a value set by ProjectAddIn is what the host sees.
            addIn_.BeforeLoad(Direction, DownloadType, NewObject, ref Cancel);
        }
    }
}
