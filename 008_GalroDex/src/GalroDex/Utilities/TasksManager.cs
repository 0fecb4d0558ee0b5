using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using ADELib;

using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;

namespace GalroDex
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Related stuff")]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Generated code")]
    public class TasksManager : MultiprogObjectBase, IMultiprogManager
    {
        #region Class Variables
        /// <summary>
        /// Program Tasks.
        /// </summary>
        private ADELib.Tasks tasks_;
        #endregion

        #region Constructor
        public TasksManager(ADELib.Application application)
            : base(application)
        {
        }
        #endregion

        #region Class Methods

        /// <summary>
        /// Returns the task list not including the given task name.
        /// </summary>
        /// <param name="omitTaskName">The omitted name.</param>
        /// <returns>The list.</returns>
        public List<string> GetOmittedList(string omitTaskName)
        {
            List<string> allTasks = GetList();
            allTasks.Remove(omitTaskName);
            AddSpecialOptionsToList(allTasks);
            return allTasks;
        }

        /// <summary>
        /// Adds the strings for special indexes.
        /// </summary>
        /// <param name="list">The current task list.</param>
        private void AddSpecialOptionsToList(List<string> list)
        {
            list.Add(ProjectManagerText.TaskOptionBackground);
            list.Add(ProjectManagerText.TaskOptionNew);
        }

        /// <summary>
        /// Inserts a new task and returns a reference to it.
        /// </summary>
        /// <param name="taskName">The name of the new task.</param>
        /// <param name="taskType">The type of the new task.</param>
        /// <returns>The reference to the new task.</returns>
        public ADELib.Task InsertTask(string taskName, string taskType)
        {
            return tasks_.Create(taskName, taskType);
        }

        /// <summary>
        /// Returns a list of strings with all the configuration and resource tasks names.
        /// </summary>
        /// <returns>The list of names.</returns>
        public List<string> GetList()
        {
            List<string> tasks = new List<string>();

            foreach (ADELib.Task task in tasks_)
            {
                tasks.Add(task.Name);
            }

            return tasks;
        }

        /// <summary>
        /// Sets the parent reference from a child task.
        /// </summary>
        /// <param name="task">A child task.</param>
        public void GetReference(ADELib.Task task)
        {
            string configurationName = ((Configuration)((Resources)((Resource)((Tasks)task.Parent).Parent).Parent).Parent).Name;
            string resourceName = ((Resource)((Tasks)task.Parent).Parent).Name;
            GetReference(configurationName, resourceName);
        }

        /// <summary>
        /// Sets the parent reference for a given configuration and resource name pair.
        /// </summary>
        /// <param name="configurationName">The configuration name.</param>
        /// <param name="resourceName">The resource name.</param>
        public void GetReference(string configurationName, string resourceName)
        {
            if (tasks_ == null)
            {
                try
                {
                    tasks_ = application_.ActiveProject.Hardware.Configurations.Item(configurationName).Resources.Item(resourceName).Tasks;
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
            if (tasks_ != null)
            {
                if (Marshal.IsComObject(tasks_)) Marshal.ReleaseComObject(tasks_);
                tasks_ = null;
            }

            GC.Collect();
        }
        #endregion
    }
}
