/*
 * Provides a do-nothing IIdeRmiManager for use without a controller connection. The constructor
 * builds one Null manager of each kind, and each pair of getters returns that same object both as
 * its manager type and as its events interface. The connection members are empty or return fixed
 * answers, so callers can run the same code paths as with a live manager without reaching
 * hardware.
 */
using Ixbeza.IEC61131.IdeMotion.TestMove;
using Ixbeza.IEC61131.IdeMotion.Communication;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.IdeUtil;
using System.Net;

namespace Ixbeza.IEC61131.IdeMotion
{
    internal class NullIdeRmiManager : IIdeRmiManager
    {
        private ErrorReceivedEventHandler errorReceived_;
        private NullTestMoveManager testMoveManager_ = null;
        private NullIdeAxisManager axisManager_ = null;
        private NullTuningManager tuningManager_ = null;
        private NullIdeAlarmManager alarmManager_ = null;
        private NullIdeIoManager ioManager_ = null;

        private NullServoNetManager servoNetManager_ = null;
        private NullControllerSystemManager systemManager_ = null;
        private NullPnManager pnManager_ = null;
        private NullConfigFilesManager configFilesManager_ = null;

        /// <summary>
        /// Both accessors are marked Synchronized, which locks the instance while a handler is
        /// added or removed, so concurrent subscriptions do not lose updates to the delegate field.
        /// </summary>
        public event ErrorReceivedEventHandler ErrorReceived
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                errorReceived_ += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                errorReceived_ -= value;
            }
        }

        /// <summary>
        /// Every collaborator is created here, so each getter below returns a non-null object from
        /// the moment this manager exists.
        /// </summary>
        public NullIdeRmiManager()
        {
            testMoveManager_ = new NullTestMoveManager();
            axisManager_ = new NullIdeAxisManager();
            alarmManager_ = new NullIdeAlarmManager();
            ioManager_ = new NullIdeIoManager();
            tuningManager_ = new NullTuningManager();
            servoNetManager_ = new NullServoNetManager();
            systemManager_ = new NullControllerSystemManager();
            pnManager_ = new NullPnManager();
            configFilesManager_ = new NullConfigFilesManager();
        }



        #region ISlaveRepository members

        public TestMoveManager GetTestMoveManager()
        {
            return testMoveManager_;
        }

        /// <summary>
        /// Returns the same object as GetTestMoveManager, seen through its events interface; the
        /// getter pairs that follow work the same way.
        /// </summary>
        public ITestMoveEvents GetTestMoveEvents()
        {
            return testMoveManager_;
        }

        public IdeAxisManager GetAxisManager()
        {
            return axisManager_;
        }

        public IIdeAxisEvents GetAxisEvents()
        {
            return axisManager_;
        }

        public TuningManager GetTuningManager()
        {
            return tuningManager_;
        }

        public ITuningEvents GetTuningEvents()
        {
            return tuningManager_;
        }

        public IdeAlarmManager GetAlarmManager()
        {
            return alarmManager_;
        }

        public IIdeAlarmEvents GetAlarmEvents()
        {
            return alarmManager_;
        }

        public IdeIoManager GetIoManager()
        {
            return ioManager_;
        }

        public IIoEvents GetIoEvents()
        {
            return ioManager_;
        }

        public IdeServoNetManager GetServoNetManager()
        {
            return servoNetManager_;
        }

        public ConfigFilesManager GetConfigFilesManager()
        {
            return configFilesManager_;
        }

        public ControllerSystemManager GetControllerSystemManager()
        {
            return systemManager_;
        }

        public IControllerSystemEvents GetControllerSystemEvents()
        {
            return systemManager_;
        }

        public PnManager GetPnManager()
        {
            return pnManager_;
        }
        #endregion /ISlaveRepository members

        #region IControllerCommunicationManager members
        /// <summary>
        /// Ignores the argument, since this manager keeps no communication manager to pass calls on
        /// to.
        /// </summary>
        public void SetControllerCommunicationManager(IControllerCommunicationManager communicationManager)
        {
        }

        public void StopAllMotion()
        {
        }

        public void HandleCommunicationError(string message)
        {
        }
        
        public event CommmunicationErrorEventHandler CommmunicationError = null;

        public void SetIpAddress(IPAddress ipAddress)
        {
        }

        /// <summary>
        /// Reports failure, so callers treat the connect attempt as unsuccessful and stay offline.
        /// </summary>
        public bool Connect()
        {
            return false;
        }

        /// <summary>
        /// Also returns false, whereas the online manager returns true after it disconnects.
        /// </summary>
        public bool Disconnect()
        {
            return false;
        }

        /// <summary>
        /// Returns null, so any code that dereferences Controller must not run against this
        /// manager.
        /// </summary>
        public Controller Controller
        {
            get
            {
                return null;
            }
        }

        public void StartLogOperation()
        {
        }

        public void FinishLogOperation()
        {
        }

        /// <summary>
        /// Reports available, so checks that gate work on availability do not block callers.
        /// </summary>
        public bool IsAvailable()
        {
            return true;
        }

        /// <summary>
        /// Passes the location to the config files manager built in the constructor, in the same
        /// way as the online manager.
        /// </summary>
        public void SetConfigFilesLocation(string localConfigLocation)
        {
            configFilesManager_.SetConfigFilesLocation(localConfigLocation);
        }

        /// <summary>
        /// With no controller to query, it answers with the latest version that ProductVersion
        /// knows, and version checks compare against that.
        /// </summary>
        public ProductVersion GetFirmwareVersion()
        {
            return ProductVersion.GetLatestKnownVersion();
        }
        #endregion /IControllerCommunicationManager members
    }
}
