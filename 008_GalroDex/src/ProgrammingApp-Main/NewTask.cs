/*
 * Carries the tasks to be inserted into a resource: NewTask pairs a task name with its type, and
 * NewTasksEventArgs bundles a list of them with the configuration and resource names of the
 * target. Both store their constructor arguments as given, without checks, and expose them
 * read-only.
 */
using System;
using System.Collections.Generic;

namespace GalroDex
{
    //
    // A task to insert into a resource: its name and its MULTIPROG type.
    //--------------------------------------------------------------------------
    public class NewTask
    {
        public NewTask(string name, string type)
        {
            name_ = name;
            type_ = type;
        }

        public string Name
        {
            get { return name_; }
        }

        public string Type
        {
            get { return type_; }
        }

        private string name_;
        private string type_;
    }

    //
    // The tasks to insert into a resource after a task was deleted.
    //--------------------------------------------------------------------------
    public class NewTasksEventArgs : EventArgs
    {
        /// <summary>
        /// The list is stored by reference, so later changes the caller makes to it show through
        /// TaskList.
        /// </summary>
        public NewTasksEventArgs(List<NewTask> taskList, string configurationName, string resourceName)
        {
            taskList_ = taskList;
            configurationName_ = configurationName;
            resourceName_ = resourceName;
        }

        public List<NewTask> TaskList
        {
            get { return taskList_; }
        }

        public string ConfigurationName
        {
            get { return configurationName_; }
        }

        public string ResourceName
        {
            get { return resourceName_; }
        }

        private List<NewTask> taskList_;
        private string configurationName_;
        private string resourceName_;
    }
}
