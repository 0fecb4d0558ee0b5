using System;

namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// Holds the name and type of a Multiprog task.
    /// </summary>
    class MultiprogTask : MultiprogResource
    {
        protected const string taskCyclic_ = "CYCLIC";
        protected const string taskDefault_ = "DEFAULT";
        protected string taskName_;
        protected string taskType_;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="taskName">This tasks name</param>
        /// <param name="taskType">This tasks type</param>
        /// <param name="resourceName">The tasks resource to live in</param>
        /// <param name="configurationName">The configuration that contains the tasks resource</param>
        public MultiprogTask(
            string taskName,
            string taskType,
            string resourceName,
            string configurationName)
            : base(resourceName, configurationName)
        {
            if (taskType == null)
            {
                throw new ArgumentNullException();
            }

            if (taskName == null)
            {
                throw new ArgumentNullException();
            }

            this.taskName_ = taskName.Trim();
            this.taskType_ = taskType.Trim();
        }

        /// <summary>
        /// Task Name access
        /// </summary>
        public string TaskName
        {
            get
            {
                return taskName_;
            }
        }

        /// <summary>
        /// Task Type Access
        /// </summary>
        public string TaskType
        {
            get
            {
                return taskType_;
            }
        }

        /// <summary>
        /// Tests the input type to see if its valid for Multiprog
        /// </summary>
        /// <returns>true if valid</returns>
        public new bool IsValid()
        {
            return ((taskType_.Equals(taskCyclic_)) ||
                    (taskType_.Equals(taskDefault_)));
        }

        /// <summary>
        /// Updates the task name
        /// </summary>
        /// <param name="newName">The new name</param>
        public void UpdateTaskName(string newName)
        {
            if (newName == null)
            {
                throw new ArgumentNullException();
            }

            taskName_ = newName;
        }

        /// <summary>
        /// Updates the task type
        /// </summary>
        /// <param name="newType">The new type</param>
        public void UpdateTaskType(string newType)
        {
            if (newType == null)
            {
                throw new ArgumentNullException();
            }

            newType = newType.ToUpper();
            if ((newType.Equals(taskCyclic_)) || (newType.Equals(taskDefault_)))
            {
                taskType_ = newType;
            }
        }
    }
}
