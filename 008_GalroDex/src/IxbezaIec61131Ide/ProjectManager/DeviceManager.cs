using System;
using System.Collections.Generic;


using System.IO;
using ADELib;
using System.Windows.Forms;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;
using Application = ADELib.Application;

namespace GalroDex
{
    /// <summary>
    /// Class contains methods to manage Underlying API
    /// So the methods of this class can also manipulate the behaviour of GUI
    /// </summary>
    public class DeviceManager : MarshalByRefObject, IDeviceManager
    {
        #region MemberVariables

        //Task Display Constants
        private const string defaultTask_ = "[default]";

        //IO Task Constants
        private const string ioTask_ = "IOTask";

        //Ade Project Instance
        private Application application_;

        //Device List to provide PDM Interfaces
        private List<IDeviceTask> devices_;

        //Client Callback Notification
        private IClientMessageHandler notifier_;

        /// <summary>
        /// Flag to indicate if the tasks were loaded
        /// </summary>
        private bool tasksLoaded_;

        /// <summary>
        /// Flag to indicate if the manager has finished loading
        /// </summary>
        private bool managerLoaded_;

        #endregion

        #region Construction

        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        public DeviceManager(Application app, string configPath)
        {
            UpdateConfiguration(app, configPath);

            managerLoaded_ = true;
        }

        #region Destructor

        ~DeviceManager()
        {
        }

        #endregion

        #endregion


        #region Internal Methods

        internal void UpdateConfiguration( Application app, string configPath )
        {
            application_ = app;

            UpdateTasks( configPath );

            //Do not update hardware on startup as the project may not yet be loaded
            if (managerLoaded_)
            {
                UpdateHardware( configPath );
            }
        }

        /// <summary>
        /// Updates the PLC type and processor type of the project hardware from the configuration files
        /// </summary>
        private void UpdateHardware( string configPath )
        {
            try
            {
                string controllerModel = HardwareUtilities.GetControllerFirmwareModel(configPath);
                string plcType = ProjectOptionTypes.Processor.GetPlcType(controllerModel);

                ConfigInfo info = ConfigurationLoadUtilities.GetConfigInfo( application_ );

                if (info.PlcType != plcType)
                {
                    RemoteServer.ChangedRemotely = true;
                    ((_Configuration)((_Configurations)((_Hardware)((_Project)((_Application)application_).ActiveProject).Hardware).Configurations).Item(1)).PlcType = plcType;
                }

                if (info.ProcessorType != controllerModel)
                {
                    RemoteServer.ChangedRemotely = true;
                    ((_Resource)((_Resources)((_Configuration)((_Configurations)((_Hardware)((_Project)((_Application)application_).ActiveProject).Hardware).Configurations).Item(1)).Resources).Item(1)).ProcessorType = controllerModel;
                }
            }
            catch
            {
                RemoteServer.ChangedRemotely = false;
                MessageBox.Show(ProjectManagerText.UpdateHardwareFailed, ProjectManagerText.ErrorChange);
            }   
        }

        
        /// <summary>
        /// Creates the List of devices allocated to the process media
        /// </summary>
        private void UpdateTasks(string configPath)
        {
            try
            {
                //Load the device task list from the configuration files
                devices_ = DeviceTaskFactory.GetDeviceTaskList(configPath);
            }
            catch (InvalidProjectException ipe)
            {
                if (ipe.File == ConfigFile.TaskData)
                {
                    //Create new configuration file
                    ConfigurationLoadUtilities.GenerateTaskFile( application_, configPath );

                    devices_ = DeviceTaskFactory.GetDeviceTaskList(configPath);
                }
                else
                {
                    throw ipe;
                }
            }
            
            tasksLoaded_ = true;
        }
        
        #endregion

        #region External Methods

        /// <summary>
        /// Sets the client to call when task notifications change
        /// </summary>
        /// <param name="handler">An IClientMessageHandler object</param>
        internal void SetClientMessageHandler(IClientMessageHandler handler)
        {
            notifier_ = handler;
        }

        public void AddDevice()
        {
        }

        public void RemoveDevice()
        {
        }

        /// <summary>
        /// Sets the flag to indicate that the task list is not congruent with the hardware config and prompts the update
        /// </summary>
        internal void SetModifiedTaskList()
        {
            try
            {
                if (notifier_ != null)
                {
                    //Call the notifier callback IF the connection is still open
                    notifier_.SetTaskListChanged();
                }
            }
            
            /*
             * Empty the client list after exception IF Connection is closed
             */
            catch 
            {
                EmptyClientList();
            }
        }

        /// <summary>
        /// Sets the flag to indicate that at least one device reference has been changed and prompts the update
        /// </summary>
        internal void SetModifiedConfig()
        {
            try
            {
                if (notifier_ != null)
                {
                    //Call the notifier callback IF the connection is still open
                    notifier_.SetConfigChanged();
                }
            }
            /*
             * Empty the client list after exception IF Connection is closed
             */
            catch
            {
                EmptyClientList();
            }
        }
        

        /// <summary>
        /// Returns a list of all devices in project
        /// </summary>
        public List<IDeviceTask> GetDeviceList(object adeResource)
        {
            return devices_;
        }

        public List<IDeviceTask> GetDeviceList(IControllerResource resource)
        {
            return devices_;
        }

        /// <summary>
        /// Returns a list of tasks on process media
        /// </summary>
        public List<string> GetTaskList(int configIndex, int resourceIndex)
        {
            return GetTaskList(((_Resources)((_Configuration)((_Configurations)((_Hardware)((_Project)application_.ActiveProject).Hardware).Configurations).Item(configIndex)).Resources).Item(resourceIndex));
        }

        /// <summary>
        /// Returns a list of tasks on process media
        /// </summary>
        internal List<string> GetTaskList(object adeResource)
        {
            Resource res = (Resource)adeResource;

            System.Collections.IEnumerator tasks = ((_Tasks)((_Resource)res).Tasks).GetEnumerator();

            List<string> taskList = new List<string>();
            while (tasks.MoveNext())
            {
                taskList.Add(((_Task)(Task)tasks.Current).Name);
            }

            taskList.Add(ProjectManagerText.TaskOptionBackground);

            return taskList;
        }

        /// <summary>
        /// Returns a list of tasks from a resource in the project and their types
        /// </summary>
        /// <param name="adeResource"></param>
        /// <returns></returns>
        internal Dictionary<string,string> GetTypedTaskList(object adeResource)
        {
            Resource res = (Resource)adeResource;

            System.Collections.IEnumerator tasks = ((_Tasks)((_Resource)res).Tasks).GetEnumerator();

            Dictionary<string, string> taskList = new Dictionary<string,string>();
            while (tasks.MoveNext())
            {
                taskList.Add(((_Task)(Task)tasks.Current).Name, ((_Task)(Task)tasks.Current).Type);
            }

            taskList.Add(ProjectManagerText.TaskOptionBackground, "");

            return taskList;
            
        }

        /// <summary>
        /// Returns the device task to which an IO group is allocated
        /// </summary>
        /// <param name="ioGroupName">Name of the IO Group</param>
        /// <returns>If the IO group is used, the PDM-IO (IDeviceTask) to which it is allocated.
        /// Else returns null</returns>
        public IDeviceTask GetDeviceTask(string ioGroupName)
        {
            foreach (IDeviceTask device in devices_)
            {
                IEnumerator<string> groups = device.IoGroups;
                while (groups.MoveNext())
                {
                    if (groups.Current.Equals(ioGroupName))
                    {
                        return device;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the device task assigned to a device task name
        /// </summary>
        /// <param name="name">Device Name without PDM- prefix</param>
        /// <returns>If the device is in the project, the PDM-IO (IDeviceTask) to which it is allocated.
        /// Else returns null</returns>
        public IDeviceTask GetDeviceTaskByName(string name)
        {
            foreach (IDeviceTask device in devices_)
            {
                if (device.PartName.Equals(name))
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns if a device exists for a selected program task
        /// </summary>
        /// <param name="taskName">The name of the program task to check</param>
        /// <returns>true  - if this task exists in a device
        ///          false - if it is unassigned</returns>
        public bool HasDeviceAssigned(string taskName)
        {
            foreach (IDeviceTask device in devices_)
            {
                if(device.TaskName.Equals(taskName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the name of the default task in Hardware configuration
        /// </summary>
        /// <returns>The name of default task.</returns>
        public string GetDefaultTask(int configIndex, int resourceIndex)
        {
            Tasks tasks = ((_Resource)((_Resources)((_Configuration)((_Configurations)((_Hardware)((_Project)application_.ActiveProject).Hardware).Configurations).Item(configIndex)).Resources).Item(resourceIndex)).Tasks;

            //Return the default placeholder if there are no tasks
            if (((_Tasks)tasks).Count == 0)
            {
                return defaultTask_;
            }

            string firstTask = ((_Task)((_Tasks)tasks).Item(1)).Name;
            for ( int i = 1; i <= ((_Tasks)tasks).Count; i++ )
            {
                if (ioTask_.Equals(((_Task)((_Tasks)tasks).Item(i)).Name))
                {
                    return ioTask_;
                }
            }
            return firstTask;
        }

        /// <summary>
        /// Returns if the objects device list was initialized sucessfully
        /// </summary>
        public bool TasksLoaded()
        {
            return tasksLoaded_;
        }

        #endregion

        #region Methods called from Remoting Service

        /// <summary>
        /// Empties the client notification handler.
        /// </summary>
        public void EmptyClientList()
        {
            try
            {
                notifier_ = null;
            }
            catch
            {
            }
        }
        #endregion

 
 


        /// <summary>
        /// Returns our infinite lease for the DeviceManger remoting object.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }
    }
}
