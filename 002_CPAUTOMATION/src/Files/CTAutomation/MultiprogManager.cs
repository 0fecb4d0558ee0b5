using System;
using System.Collections.Generic;

using System.Windows.Forms;
using ADELib;

namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// The exception thrown when the dialog box to create new io groups fails to open.
    /// </summary>
    public class IOGroupsDialogOpenException : Exception
    {
        public IOGroupsDialogOpenException()
        {
        }
    }

    /// <summary>
    /// Possible values for MultiprogIoGroupsManager.FindIoGroup().
    /// </summary>
    public sealed class MultiprogIoGroupFound
    {
        public const int NotFound = 0;
        public const int Found  = 1;
        public const int FoundNameOnly = 2;
        public const int FoundUpdateNeeded = 3;
    }

    public abstract class MultiprogManager
    {
        #region Member Variables

        protected ADELib.Application application_;

        #endregion Member Variables

        #region Abstract (Interface) Methods

        public abstract List<string> GetList();
        public abstract bool GetReference(string configurationName, string resourceName);
        public abstract void ReleaseReference();

        #endregion Abstract (Interface) Methods

        #region Constructors and Destructors

        public MultiprogManager(ADELib.Application application)
        {
            application_ = application;
        }

        ~MultiprogManager()
        {
            application_ = null;
        }

        #endregion Constructors and Destructors

        #region Protected Virtual Methods

        protected virtual void HandleException(Exception e)
        {
            MessageBox.Show(e.Message, AutomationErrorStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            ReleaseReference();
        }

        #endregion Protected Virtual Methods

        #region Public Methods

        public bool GetReference(ADELib.Task task)
        {
            // Get the config and resource names here because they are only from task!
            string config = ((ADELib.Task)task).Parent.Parent.Parent.Parent.Name;
            string resource = ((ADELib.Task)task).Parent.Parent.Name;
            return GetReference(config, resource);
        }

        public bool GetReference(ADELib.Resource resource)
        {
            // Get the config name here because it is only from resource!
            string config = ((ADELib.Resource)resource).Parent.Parent.Name;
            return GetReference(config, ((ADELib.Resource)resource).Name);
        }

        #endregion Public Methods

        #region Protected Methods

        protected bool IsConfiguredGroup(string name)
        {
            return (name.Contains("<") && name.Contains(">")) // ModbusTcp io group
                || (name.Contains("Modbus FC#") && name.Contains(", Address Range: %")) // ModbusRtu io group
                || (name.Contains("E/IP") && name.Contains(" Bytes, Address Range:") && name.Contains(", Address Range: %")); // EIP io group
        }

        #endregion Protected Methods
    }
}
