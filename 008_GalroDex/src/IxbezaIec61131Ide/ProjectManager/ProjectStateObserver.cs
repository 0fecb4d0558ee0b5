using System;

using System.Windows.Forms;
using ADELib;
using Ixbeza.IEC61131.IdeUtil;
using Application = ADELib.Application;

namespace GalroDex
{
	/// <summary>
	/// ADE Project Observer implementation to start Plc Services when active project
	/// is loaded or shutdown when the project is closed.
	/// </summary>
	public class ProjectStateObserver : IAdeProjectObserver
	{
		#region Construction

		/// <summary>
		/// Overloaded Constructor
		/// </summary>
		/// <param name="application">ADE Project to observe</param>
		public ProjectStateObserver( Application application)
		{
			application_ = application;
            defaultFiles_ = ConfigurationLoadUtilities.GetDefaultFileList();
        }

		#endregion

		#region Members

		//Ade Project which is to be observed for Load / Unload
		Application application_;

		//Cookie required as advice to unadvise the observer
		int cookie_;

        //Default Config Files
        string[] defaultFiles_;

		#endregion

		#region IAdeProjectObserver Members

		public void AfterProjectClose(string Name)
		{
            RemoteServer.UnloadDeviceManager();
		}

        public void AfterProjectOpen(string Name)
        {
            //Get Project path
            string projPath = application_.ActiveProject.FullName;

            ConfigInfo info = ConfigurationLoadUtilities.GetConfigInfo(application_);
            if (!ConfigurationLoadUtilities.HasConfigFiles(info.ConfigFilesPath))
            {
                if (ConfigurationLoadUtilities.HasV100ConfigFiles(projPath))
                {
                    ConfigurationLoadUtilities.MoveV100ConfigFiles(application_, projPath, info.ConfigFilesPath);
                }
                else
                {
                    ConfigurationLoadUtilities.CopyDefaultConfigFiles(info.ConfigFilesPath, info.ProcessorType);
                }
            }
            else
            {
                //Check each file to see if it alreay exists
                for (int i = 0; i < defaultFiles_.Length; i++)
                {
                    if (!ConfigurationLoadUtilities.HasConfigFile(info.ConfigFilesPath, defaultFiles_[i]))
                    {
                        ConfigurationLoadUtilities.CopyDefaultConfigFile(info.ConfigFilesPath, info.ProcessorType, defaultFiles_[i]);
                    }
                }
            }

            if (!ConfigurationLoadUtilities.HasConfigFile(info.ConfigFilesPath, ConfigFilesConstants.UserDataXml))
            {
                ConfigFileGenerator.GenerateNewUserDataFile(info.ConfigFilesPath);
            }

            if (!ConfigurationLoadUtilities.HasConfigFile(info.ConfigFilesPath, ConfigFilesConstants.TaskDataXml))
            {
                ConfigFileGenerator.GenerateNewTaskFile(info.ConfigFilesPath);
            }

            //Update memory on first load if needed
            Resource resource = application_.ActiveProject.Hardware.Configurations.Item(1).Resources.Item(1);
            if (HardwareUtilities.DataAreaOutOfRange(resource))
            {
                HardwareUtilities.UpdateProcessFiles(resource);
                MessageBox.Show(ProjectManagerText.MemoryUpgrade, ProjectManagerText.ProjectUpgradeCaption);
            }

            //Create the Hardware Object that will manage the signal mappings and Device IO assignment
            try
            {
                RemoteServer.LoadDeviceManager( application_, Environment.CommandLine.Contains(ProjectManagerText.SwitchExpress) );
            }
            catch (InvalidProjectException)
            {
                MessageBox.Show(ProjectManagerText.InvalidProject, ProjectManagerText.InvalidProjectCaption);
            }
         }

		//Not used during release
		public void BeforeProjectClose(string Name, ref bool Cancel)
		{
		}

		//Not used this version
		public void BeforeProjectOpen(string Name, ref bool Cancel)
		{
        }

		#endregion

		#region External Methods

		//To advise / attach to the project state notification
		public void Register()
		{
			cookie_ = application_.AdviseProjectObserver(this);
		}

		//To unadvise / dettach from the project state notification
		public void Unregister()
		{
			application_.UnadviseProjectObserver(cookie_);

			// release the COM application object
			if( null != application_ )
			{					
				if (System.Runtime.InteropServices.Marshal.IsComObject(application_)) System.Runtime.InteropServices.Marshal.ReleaseComObject(application_);
				application_ = null;
			}

			// guarantee there are no objects left over
			GC.Collect();
		}
		#endregion
	}
}
