/*
 * Connects to a controller over RMI and is the hub through which the IDE's feature managers reach
 * it. The managers are injected through setters. Connect creates the controller, resets the axis
 * manager's state and subscribes to alarms, so the axis and alarm managers must be set first or
 * Connect returns false. The events getters cast the stored managers to their events interfaces.
 * Failed calls are routed through HandleCommunicationError, which pings the controller to tell a
 * reachable controller from a lost link.
 */
using Ixbeza.IEC61131.IdeMotion.TestMove;
using Ixbeza.IEC61131.IdeMotion.Communication;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.IdeUtil;
using System;
using System.Net;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// IIdeRmiManager を実装します。RMIのManagerをラップします。
    /// </summary>
    internal class OnlineIdeRmiManager : IIdeRmiManager
    {
        private TestMoveManager testMoveManager_ = null;
        private IdeAxisManager axisManager_ = null;
        private TuningManager tuningManager_ = null;
        private IdeAlarmManager alarmManager_ = null;
        private IdeIoManager ioManager_ = null;

        private IdeServoNetManager servoNetManager_ = null;
        private ControllerSystemManager systemManager_ = null;
        private PnManager pnManager_ = null;
        private ConfigFilesManager configFilesManager_ = null;

	    private Ixbeza.IEC61131.RMI.Modules.Controller controller_ = null;
        /// <summary>
        /// Created and wired to this manager in the constructor, separate from the injected system
        /// manager; Connect notifies it after a successful connection.
        /// </summary>
        private OnlineControllerSystemManager controllerSystemSettings_ = null;

	    /// <summary>
	    /// False during a log operation; the axis manager reads it through IsAvailable.
	    /// </summary>
	    private bool available_ = true;
        private IPAddress ipAddress_ = null;


        public event CommmunicationErrorEventHandler CommmunicationError = null;
        public event ErrorReceivedEventHandler ErrorReceived = null;

        public OnlineIdeRmiManager()
        {
            controllerSystemSettings_ = new OnlineControllerSystemManager();
            controllerSystemSettings_.SetRmiManager(this);
        }

        #region ISlaveRepository members

        internal void SetTestMoveManager(TestMoveManager testMoveManager)
        {
            testMoveManager_ = testMoveManager;
        }

        public TestMoveManager GetTestMoveManager()
        {
            return testMoveManager_;
        }

        public void SetPnManager(PnManager pnManager)
        {
            pnManager_ = pnManager;
        }

        public ITestMoveEvents GetTestMoveEvents()
        {
            // The cast throws InvalidCastException if the injected manager lacks the events
            // interface; with no manager set it returns null.
            return (ITestMoveEvents)testMoveManager_;
        }

        internal void SetAxisManager(IdeAxisManager axisManager)
        {
            axisManager_ = axisManager;
        }

        public IdeAxisManager GetAxisManager()
        {
            return axisManager_;
        }

        public IIdeAxisEvents GetAxisEvents()
        {
            return (IIdeAxisEvents)axisManager_;
        }

        internal void SetTuningManager(TuningManager tuningManager)
        {
            tuningManager_ = tuningManager;
        }

        public TuningManager GetTuningManager()
        {
            return tuningManager_;
        }

        public ITuningEvents GetTuningEvents()
        {
            return (ITuningEvents)tuningManager_;
        }
        
        internal void SetAlarmManager(IdeAlarmManager alarmManager)
        {
            alarmManager_ = alarmManager;
        }

        public IdeAlarmManager GetAlarmManager()
        {
            return alarmManager_;
        }

        public IIdeAlarmEvents GetAlarmEvents()
        {
            return (IIdeAlarmEvents)alarmManager_;
        }

        public ConfigFilesManager GetConfigFilesManager()
        {
            return configFilesManager_;
        }

        public void SetConfigFilesManager(ConfigFilesManager configFilesManager)
        {
            configFilesManager_ = configFilesManager;
        }

        internal void SetServoNetManager(IdeServoNetManager servoNetManager)
        {
            servoNetManager_ = servoNetManager;
        }

        public IdeServoNetManager GetServoNetManager()
        {
            return servoNetManager_;
        }

        internal void SetIoManager(IdeIoManager ioManager)
        {
            ioManager_ = ioManager;
        }

        public IdeIoManager GetIoManager()
        {
            return ioManager_;
        }

        public IIoEvents GetIoEvents()
        {
            return (IIoEvents)ioManager_;
        }

        internal void SetSystemManager(ControllerSystemManager systemManager)
        {
            systemManager_ = systemManager;
        }

        public ControllerSystemManager GetControllerSystemManager()
        {
            return systemManager_;
        }

        public IControllerSystemEvents GetControllerSystemEvents()
        {
            return (IControllerSystemEvents)systemManager_;
        }

        public PnManager GetPnManager()
        {
            return pnManager_;
        }
        #endregion /ISlaveRepository members

        #region IControllerCommunicationManager members

        public void SetIpAddress(IPAddress ipAddress)
        {
            ipAddress_ = ipAddress;
        }

        /// <summary>
        /// A plain flag, not a counter, so nested log operations end at the first
        /// FinishLogOperation.
        /// </summary>
        public void StartLogOperation()
        {
            available_ = false;
        }

        public void FinishLogOperation()
        {
            available_ = true;
        }

        public Controller Controller
        {
            get
            {
                return controller_;
            }
        }

        public bool IsAvailable()
        {
            return available_;
        }

        /// <summary>
        /// Requires SetIpAddress first. Each call builds a new controller object with a 5000 ms
        /// default timeout. Any failure while connecting or setting up monitoring returns false and
        /// leaves controller_ holding that new object. The system settings are notified only after
        /// success.
        /// </summary>
        public bool Connect()
        {
            if (ipAddress_ == null) {
                throw new CommunicationUninitializedException();
            }

            controller_ = new Controller();
            try
            {
                controller_.DefaultCommTimeout = 5000;
                controller_.Connect(ipAddress_.ToString());
                SetupMonitoring();
            }
            catch
            {
                return false;
            }
            controllerSystemSettings_.OnlineStatusChanged();

            return true;
        }

        /// <summary>
        /// Stops motion before the connection closes, and returns true even when there was no
        /// connection.
        /// </summary>
        public bool Disconnect()
        {
            if (controller_ != null)
            {
                StopAllMotion();
                controller_.Disconnect();
                controller_ = null;
            }

            return true;
        }
        #endregion /IControllerCommunicationManager members

        #region Public Member Functions

        /// <summary>
        /// ResetAxisStateHash reads the axis list through Controller, so it has to run after
        /// controller_ is assigned and connected.
        /// </summary>
        void SetupMonitoring()
        {
			axisManager_.ResetAxisStateHash();
			alarmManager_.SubscribeToAlarmEvents();
        }

        public void StopAllMotion()
        {
            try {
                testMoveManager_.StopAllMotion();
            }
            catch
            {
                // don't worry if this fails. It's only a safety thing.
            }
        }

        /// <summary>
        /// If the controller answers the ping with the expected text, the link works and the
        /// message goes to ErrorReceived. A ping exception or any other reply falls to the catch,
        /// which stops axis feedback and raises CommmunicationError. With no controller, nothing is
        /// raised.
        /// </summary>
        public void HandleCommunicationError(string message)
        {
            #region PingにてPosixの通信を確認する
            try
            {
                if(controller_ != null)
                {
                    //異常なしの場合、"I am alive"が戻り値で返却される。
                    //返却される文字列が変更された場合、修正を行ってください。
                    var result = controller_.SystemManager.Ping();
                    if("I am alive.".Equals(result) == false)
                    {
                        // Sends an unexpected reply down the same catch path as a ping exception.
                        throw new Exception();
                    }
                    //異常の場合、上記メソッドが例外を投げるため、エラーメッセージを通知するイベントへ流す
                    if (ErrorReceived != null)
                    {
                        ErrorReceived(message);
                    }
                }
            }
            catch
            {
                // Axis feedback is torn down before the communication error listeners are told.
                axisManager_.UnsubscribeToAxisFeedbackEvents();

                if(CommmunicationError != null)
                {
                    CommmunicationError(message);
                }
            }
            #endregion
        }

        public void SetConfigFilesLocation(string localConfigLocation)
        {
            configFilesManager_.SetConfigFilesLocation(localConfigLocation);
        }

        public ProductVersion GetFirmwareVersion()
        {
            // Asks the connected controller for its version string, so Connect must have succeeded
            // first.
            return ProductVersionFactory.GetProductVersion(controller_.SystemManager.GetVersion());
        }

        #endregion /Public Member Functions
    }
}
