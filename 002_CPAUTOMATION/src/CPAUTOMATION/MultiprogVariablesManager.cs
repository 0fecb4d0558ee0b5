/*
 * Wraps the Variables collection of one resource within a configuration of the active project. It
 * lets callers look variables up by name and list their names. GetReference must succeed before
 * FindVariable, GetVariableGroup or GetList is used, since these read variables_ directly.
 * ReleaseReference frees the COM object and clears the field so another reference can be fetched.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using ADELib;


namespace Ixbeza.IEC61131.Automation
{
    //<summary>
    //Currently this has minimal access to the Variable objects in CP Builder.  If 
    //more methods/properties are required, expand this class/structure.
    //</summary>
    public class MultiprogVariablesManager : MultiprogManager
    {
        private ADELib.Variables variables_;

        public MultiprogVariablesManager(ADELib.Application application)
            : base(application)
        {
        }

        public bool FindVariable(string variableName, string groupName)
        {
            if (null == variableName)
            {
                return false;
            }
            foreach (Variable v in variables_)
            {
                // The variable name matches regardless of case, but the group name must match
                // exactly, including case.
                if (String.Compare(v.Name, variableName, true) == 0 && v.Group.Name.Equals(groupName))
                {
                    return true;
                }
            }
            return false;
        }

        public string GetVariableGroup(string variableName)
        {
            if (null == variableName)
            {
                return null;
            }
            foreach (Variable v in variables_)
            {
                // Returns the group of the first variable whose name matches regardless of case;
                // later variables with the same name are not looked at.
                if (String.Compare(v.Name, variableName, true) == 0)
                {
                    return v.Group.Name;
                }
            }
            return null;
        }

        public override List<string> GetList()
        {
            List<string> groupList = new List<string>();
            // The COM collection is indexed from 1 through Count, not from 0.
            for (int i = 1; i <= variables_.Count; i++)
            {
                groupList.Add(variables_.get_Item(i).Name);
            }
            return groupList;
        }

        public override bool GetReference(string configurationName, string resourceName)
        {
            // Returns false while a reference is already held. To switch to another configuration
            // or resource, ReleaseReference must be called first.
            if (variables_ != null)
            {
                return false;
            }

            try
            {
                variables_ = application_.ActiveProject.Hardware.Configurations.get_Item(configurationName).Resources.get_Item(resourceName).Variables;
                return true;
            }
            catch (Exception e)
            {
                // The override shows a message box and releases the reference, so variables_ is
                // null after a failed lookup.
                HandleException(e);
                return false;
            }
        }

        public override void ReleaseReference()
        {
            if (variables_ != null)
            {
                // Clearing the field lets the next GetReference call fetch a new collection.
                if (Marshal.IsComObject(variables_)) Marshal.ReleaseComObject(variables_);
                variables_ = null;
            }
            GC.Collect();
        }

        protected override void HandleException(Exception e)
        {
            MessageBox.Show(AutomationErrorStrings.GetVariablesObjFailed, AutomationErrorStrings.VariablesFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            ReleaseReference();
        }
    }
}
