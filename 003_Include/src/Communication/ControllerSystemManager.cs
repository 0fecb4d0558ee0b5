/*
 * Base for controller system operations: reading status, setting the clock, restarting, event
 * subscription and TCP/IP address handling. Each operation is abstract. Subclasses reach the
 * controller through rmiManager_, which SetRmiManager assigns and so must be called before the
 * operations.
 */
using System;
using Ixbeza.IEC61131.RMI;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    public abstract class ControllerSystemManager 
    {
        protected IIdeRmiManager rmiManager_;

        public abstract IControllerSystemInfo GetSystemInfo();
        public abstract void SetDateTime(DateTime dateTime);
        public abstract void Restart();
        public abstract void SubscribeToEvents();
        public abstract void UnsubscribeToEvents();
        public abstract bool ChangeAddressOnController(TcpIpSettings settings);
        public abstract TcpIpSettings ReadTcpIpSettings();

        internal void SetRmiManager(IIdeRmiManager rmiManager)
        {
            rmiManager_ = rmiManager;
        }
    }
}
