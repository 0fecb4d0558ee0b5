using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;

using ADELib;

namespace GalroDex
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Related stuff")]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Generated code")]
    public class IoGroupsManager : MultiprogObjectBase, IMultiprogManager
    {
        #region Class Variables
        /// <summary>
        /// I/O Groups.
        /// </summary>
        private ADELib.IoGroups ioGroups_;
        #endregion

        #region Constructor
        public IoGroupsManager(ADELib.Application application)
            : base(application)
        {
        }
        #endregion
        #region Class Methods
        
        /// <summary>
        /// Determines if there are any devices assigned to a given task.
        /// </summary>
        /// <param name="taskName">The task name.</param>
        /// <returns>True is there is at least one device assigned to the task, false otherwise.</returns>
        public bool HasTaskAssigned(string taskName)
        {
            for (int i = 1; i <= ioGroups_.Count; i++)
            {
                if (ioGroups_.Item(i).TaskName == taskName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets a new task to a given Io Group.
        /// </summary>
        /// <param name="ioGroupName">The Io group name.</param>
        /// <param name="taskName">The task new name.</param>
        /// <returns>True if the operation succeeded, false otherwise.</returns>
        public bool SetNewTask(string ioGroupName, string taskName)
        {
            for (int i = 1; i <= ioGroups_.Count; i++)
            {
                if (ioGroups_.Item(i).Name == ioGroupName)
                {
                    ioGroups_.Item(i).TaskName = taskName;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the only list.
        /// </summary>
        /// <param name="onlyTaskName">Tue name of the task to filter against.</param>
        /// <returns>A list of devices whose task is the same as onlyTaskName.</returns>
        public List<string> GetOnlyList(string onlyTaskName)
        {
            List<string> filteredIoGroups = new List<string>();
            for (int i = 1; i <= ioGroups_.Count; i++)
            {
                if (ioGroups_.Item(i).TaskName == onlyTaskName)
                {
                    filteredIoGroups.Add(ioGroups_.Item(i).Name);
                }
            }

            return filteredIoGroups;
        }

        /// <summary>
        /// Returns a list of strings with all the Io Groups names.
        /// </summary>
        /// <returns>The list of Io Groups.</returns>
        public List<string> GetList()
        {
            List<string> devices = new List<string>();
            for (int i = 1; i <= ioGroups_.Count; i++)
            {
                devices.Add(ioGroups_.Item(i).Name);
            }

            return devices;
        }

        /// <summary>
        /// Sets the parent reference from a child task.
        /// </summary>
        /// <param name="task">A child task.</param>
        public void GetReference(ADELib.Task task)
        {
            string configurationName = ((Configuration)((Resources)((Resource)((Tasks)task.Parent).Parent).Parent).Parent).Name;
            string resourceName = ((Resource)((Tasks)task.Parent).Parent).Name;

            if (ioGroups_ == null)
            {
                try
                {
                    ioGroups_ = application_.ActiveProject.Hardware.Configurations.Item(configurationName).Resources.Item(resourceName).IoGroups;
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
        }

        /// <summary>
        /// The cleanup us for the Interface pointers.
        /// </summary>
        public void ReleaseReference()
        {
            if (ioGroups_ != null)
            {
                if (Marshal.IsComObject(ioGroups_)) Marshal.ReleaseComObject(ioGroups_);
                ioGroups_ = null;
            }

            GC.Collect();
        }
        #endregion
    }
}
