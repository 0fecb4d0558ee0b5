/*
 * Hooks the add-in into the ADE application through its lifecycle callbacks. OnConnection creates
 * the project state observer, the toolbar extension, the task structure observer and the inactive
 * observer manager, and advises the add-in instance as up/download observer when it implements
 * that interface; OnStartupComplete then registers the toolbar. BeforeLoad vets each download
 * against the controller, and task events from the structure observer are passed on to the
 * inactive observer manager. Disconnect, reached from both shutdown and disconnection, tears this
 * down and clears the application reference, so only its first call does any work.
 */
using System;
using System.Windows.Forms;
using ADELib;
using Ixbeza.IEC61131.IdeUtil;

namespace GalroDex
{
    //
    // The add-in behind GaltaDor.ExpressAddIn: registers the project observers,
    // the configuration tool toolbar and the download checks with MULTIPROG.
    //--------------------------------------------------------------------------
    public class ProjectAddIn
    {
        //
        // Constructor.
        //----------------------------------------------------------------------
        public ProjectAddIn()
        {
        }


        public void OnAddInsUpdate(ref Array custom)
        {
        }


        public void OnBeginShutdown(ref Array custom)
        {
            Disconnect();
        }


        //
        // Creates and registers the observers and the toolbar extension.
        //----------------------------------------------------------------------
        public void OnConnection(object application, AdeConnectMode connectMode, object addInInst, ref Array custom)
        {
            // The cast throws InvalidCastException for any other object; every later call relies
            // on application_ being set here.
            application_ = (ADELib.Application)application;

            projectStateObserver_ = new ProjectStateObserver(application_);
            projectStateObserver_.Register();

            toolbarExtensions_ = new ToolbarExtensions(application_);

            taskObserver_ = new TaskProjectStructureObserver(application_);
            taskObserver_.Register();

            inactiveObserverManager_ = new InactiveObserverManager(application_);
            // Disconnect removes this handler with a new delegate of the same target and method,
            // which C# treats as equal to this one.
            taskObserver_.AfterAddNewTasks += new NewTasksEventHandler(OnAfterAddNewTasks);

            // A cookie is taken only when the add-in instance implements IAdeUpDownloadObserver;
            // Disconnect checks upDownloadObserver_ for null to decide whether to unadvise.
            upDownloadObserver_ = addInInst as IAdeUpDownloadObserver;
            if (upDownloadObserver_ != null)
            {
                upDownloadCookie_ = application_.AdviseUpDownloadObserver(upDownloadObserver_);
            }
        }


        public void OnDisconnection(AdeDisconnectMode removeMode, ref Array custom)
        {
            Disconnect();
        }


        //
        // Registers the toolbar under the add-in's name.
        //----------------------------------------------------------------------
        public void OnStartupComplete(ref Array custom, string addInName)
        {
            toolbarExtensions_.Register(addInName);
            // Disconnect unregisters the toolbar only when this flag is set, so a shutdown before
            // startup completes skips that step.
            toolbarRegistered_ = true;
        }


        //
        // Cancels a download to a controller whose model, firmware or function library does not fit the project.
        //----------------------------------------------------------------------
        public void BeforeLoad(AdeLoadDirection direction, AdeUpDownloadType downloadType, object newObject, ref bool cancel)
        {
            // Uploads pass untouched, and cancel keeps the value the caller passed in.
            if (direction != AdeLoadDirection.adeLoadDirectionDownload)
            {
                return;
            }

            Resource resource = newObject as Resource;
            if (resource == null)
            {
                // Collections are indexed from 1, so this picks the first resource of the first
                // configuration.
                resource = application_.ActiveProject.Hardware.Configurations.Item(1).Resources.Item(1);
            }

            bool mismatch;
            try
            {
                mismatch = HardwareUtilities.ControllerModelMismatch(application_, resource);
            }
            catch (Exception)
            {
                // a controller that does not tell its firmware model is taken as not matching
                mismatch = true;
            }

            // The checks run in order and stop at the first failure; only the model mismatch shows
            // a message box here.
            if (mismatch)
            {
                MessageBox.Show(ProjectManagerText.ControllerModelMismatch, ProjectManagerText.DownloadFailed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                cancel = true;
            }
            else if (!VersionUtilities.IsControllerFirmwareVersionValid(application_, resource))
            {
                cancel = true;
            }
            else if (VersionUtilities.CheckControllerLibraryVersion(application_, resource))
            {
                // A true result from CheckControllerLibraryVersion cancels the download.
                cancel = true;
            }
        }


        //
        // Inserts the tasks named in the reassign dialog once the delete is over.
        //----------------------------------------------------------------------
        private void OnAfterAddNewTasks(object sender, NewTasksEventArgs e)
        {
            // One manager, created in OnConnection, serves every event; each event replaces its
            // task list before it registers for the named configuration and resource and is
            // enabled.
            inactiveObserverManager_.TaskList = e.TaskList;
            inactiveObserverManager_.Register(e.ConfigurationName, e.ResourceName);
            inactiveObserverManager_.Enable(true);
        }


        //
        // Withdraws the remote server and unregisters everything; the project
        // state observer last, as it releases the application.
        //----------------------------------------------------------------------
        private void Disconnect()
        {
            // Once a first Disconnect has cleared application_, later calls from OnBeginShutdown
            // or OnDisconnection return here.
            if (application_ == null)
            {
                return;
            }

            RemoteServer.UnloadDeviceManager();

            if (upDownloadObserver_ != null)
            {
                application_.UnadviseUpDownloadObserver(upDownloadCookie_);
                upDownloadObserver_ = null;
            }

            taskObserver_.AfterAddNewTasks -= new NewTasksEventHandler(OnAfterAddNewTasks);
            taskObserver_.Unregister();

            if (toolbarRegistered_)
            {
                toolbarExtensions_.Unregister();
                toolbarRegistered_ = false;
            }

            projectStateObserver_.Unregister();
            application_ = null;
        }


        //
        // Members.
        //----------------------------------------------------------------------
        private ADELib.Application application_;
        private ProjectStateObserver projectStateObserver_;
        private ToolbarExtensions toolbarExtensions_;
        private TaskProjectStructureObserver taskObserver_;
        private InactiveObserverManager inactiveObserverManager_;
        private IAdeUpDownloadObserver upDownloadObserver_;
        /// <summary>
        /// The value from AdviseUpDownloadObserver, handed back to UnadviseUpDownloadObserver; it
        /// has meaning only while upDownloadObserver_ is non-null.
        /// </summary>
        private int upDownloadCookie_;
        private bool toolbarRegistered_;
    }
}
