/*
 * Wraps the io groups collection of one Multiprog configuration resource, reached through the
 * ADELib COM API. GetReference must run first to store that collection in ioGroups_. The other
 * methods read it, and ReleaseReference frees the COM object and clears the field. FindIoGroup and
 * UpdateIoGroup match group names ignoring case, while GetLength, GetStartAddress and
 * RemoveIoGroup need an exact match.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using ADELib;

using System.Windows.Forms;

using Ixbeza.IEC61131.IdeUtil;


namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// Currently, this only allows for access to select Multiprog io group objects.  If more access is 
    /// needed, expand on this class/structure
    /// </summary>
    public class MultiprogIoGroupsManager : MultiprogManager
    {
        #region Member Variables

        /// <summary>
        /// Null until GetReference succeeds, and null again after ReleaseReference. The lookup
        /// methods use it without a null check.
        /// </summary>
        private ADELib.IoGroups ioGroups_;

        #endregion Member Variables

        #region Constructors and Destructors

        public MultiprogIoGroupsManager(ADELib.Application application)
            : base(application)
        {
        }

        #endregion Constructors and Destructors

        #region Public Methods

        public ADELib.IoGroup CreateIoGroup(string ioGroupName, MultiprogIoTypeData typeData, ProConOsData data, string taskName, int startAddress, string comment)
        {
            // The background task is passed on to Multiprog as an empty task name.
            if (IdeConstants.BackgroundTask.Equals(taskName))
            {
                taskName = "";
            }

            int length = typeData.ByteCountToCheck;
            // Analog driver groups take their length from AnalogByteCountToCheck, and all other
            // groups from ByteCountToCheck.
            if (ProConOsIoDriverNames.Analog.Equals(data.DriverName))
            {
                length = typeData.AnalogByteCountToCheck;
            }

            // The four ProConOsData parameters are passed in order, and the data type is always
            // iotype_BYTE.
            return ioGroups_.Create(ioGroupName, typeData.GroupAccessType, length, data.DriverName, null, taskName, startAddress, comment, AdeIoGroupDataType.iotype_BYTE, data.ParameterOne, data.ParameterTwo, data.ParameterThree, data.ParameterFour);
        }

        public ADELib.IoGroup UpdateIoGroup(string ioGroupName, MultiprogIoTypeData typeData, ProConOsData data, string taskName, int startAddress, string comment)
        {
            if (IdeConstants.BackgroundTask.Equals(taskName))
            {
                taskName = "";
            }
            // An existing group with the same name, ignoring case, only has its task name changed.
            // Its length, driver, start address and comment stay as they were.
            foreach (ADELib.IoGroup o in ioGroups_)
            {
                if (String.Compare(o.Name, ioGroupName, true) == 0)
                {
                    o.TaskName = taskName;
                    return o;
                }
            }
            // A new group is created only when no name matched.
            return CreateIoGroup(ioGroupName, typeData, data, taskName, startAddress, comment);
        }

        public int FindIoGroup(string ioGroupName, string ioGroupComment, int length, string task)
        {
            // A null name or comment returns NotFound without searching the collection.
            if (null == ioGroupName || null == ioGroupComment)
            {
                return MultiprogIoGroupFound.NotFound;
            }
            foreach (ADELib.IoGroup o in ioGroups_)
            {
                if (String.Compare(o.Name, ioGroupName, true) == 0)
                {
                    // The name and comment (both ignoring case) and the length must all match
                    // before the task is compared. A name match alone gives FoundNameOnly, and a
                    // full match with a different task gives FoundUpdateNeeded.
                    if (String.Compare(o.Comment, ioGroupComment, true) == 0 && length == o.Length)
                    {
                        if (o.TaskName.Equals(task))
                        {
                            return MultiprogIoGroupFound.Found;
                        }
                        else
                        {
                            return MultiprogIoGroupFound.FoundUpdateNeeded;
                        }
                    }
                    return MultiprogIoGroupFound.FoundNameOnly;
                }
            }
            return MultiprogIoGroupFound.NotFound;
        }

        public List<string> GetConfiguredList()
        {
            List<string> list = new List<string>();
            // The COM collection is indexed from 1 to Count inclusive.
            for (int i = 1; i <= ioGroups_.Count; i++)
            {
                // Keeps groups whose comment matches one of IsConfiguredGroup's comment patterns
                // for Modbus TCP, Modbus RTU or EIP.
                if (IsConfiguredGroup(ioGroups_.get_Item(i).Comment))
                {
                    list.Add(ioGroups_.get_Item(i).Name);
                }
            }
            return list;
        }

        public int GetLength(string ioGroupName)
        {
            // Exact, case-sensitive name match. Returns 0 when no group has this name.
            foreach (ADELib.IoGroup o in ioGroups_)
            {
                if (o.Name.Equals(ioGroupName))
                {
                    return o.Length;
                }
            }
            return 0;
        }

        public int GetStartAddress(string ioGroupName)
        {
            foreach (ADELib.IoGroup o in ioGroups_)
            {
                if (o.Name.Equals(ioGroupName))
                {
                    return o.StartAddress;
                }
            }
            return -1;
        }

        public int GetStartAddress(string ioGroupName, out int length)
        {
            foreach (ADELib.IoGroup o in ioGroups_)
            {
                if (o.Name.Equals(ioGroupName))
                {
                    length = o.Length;
                    return o.StartAddress;
                }
            }
            // When the name is not found, both the length and the returned start address are -1.
            length = -1;
            return -1;
        }

        public void RemoveIoGroup(string ioGroupName)
        {
            foreach (ADELib.IoGroup o in ioGroups_)
            {
                if (o.Name.Equals(ioGroupName))
                {
                    // Only the first group with a matching name is deleted, and the loop stops
                    // right after it. A name that isn't found changes nothing.
                    o.Delete();
                    return;
                }
            }
        }

        #endregion Public Methods

        #region Overridden Methods

        public override List<string> GetList()
        {
            List<string> list = new List<string>();
            for (int i = 1; i <= ioGroups_.Count; i++)
            {
                if (ioGroups_.get_Item(i).Name.Length > 8)
                {
                    if (!list.Contains(ioGroups_.get_Item(i).Name.Substring(1, 7)))
                    {
                        list.Add(ioGroups_.get_Item(i).Name.Substring(1, 7));
                    }
                }
                else
                {
                    if (!list.Contains(ioGroups_.get_Item(i).Name.Substring(1, ioGroups_.get_Item(i).Name.Length - 1)))
                    {
                        list.Add(ioGroups_.get_Item(i).Name.Substring(1, ioGroups_.get_Item(i).Name.Length - 1));
                    }
                }
            }
            return list;
        }

        public override bool GetReference(string configurationName, string resourceName)
        {
            // A reference already held is kept and false is returned. Call ReleaseReference before
            // switching to another configuration or resource.
            if (ioGroups_ != null)
            {
                return false;
            }

            try
            {
                // Any exception along this chain of lookups is handled below and makes the method
                // return false.
                ioGroups_ = application_.ActiveProject.Hardware.Configurations.get_Item(configurationName).Resources.get_Item(resourceName).IoGroups;
                return true;
            }
            catch (Exception e)
            {
                HandleException(e);
                return false;
            }
        }

        public override void ReleaseReference()
        {
            if (ioGroups_ != null)
            {
                // The COM wrapper is released only when the field holds a COM object, but the
                // field is cleared either way so GetReference can run again.
                if (Marshal.IsComObject(ioGroups_)) Marshal.ReleaseComObject(ioGroups_);
                ioGroups_ = null;
            }
            GC.Collect();
        }

        protected override void HandleException(Exception e)
        {
            // Shows a fixed io groups failure message instead of the exception's own text, then
            // drops the reference so ioGroups_ is null afterwards.
            MessageBox.Show(AutomationErrorStrings.CreateIoGroupsFailed, AutomationErrorStrings.IoGroupsFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            ReleaseReference();
        }

        #endregion Overridden Methods
    }
}
