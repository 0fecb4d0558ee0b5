using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.IdeUtil;
using ADELib;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// Manages variable groups for Automation interactions
    /// </summary>
    public class MultiprogVariableGroupsManager : MultiprogManager
    {
        private VariableGroups varGroups_;

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="application">The application upon which the manager will act.</param>
        public MultiprogVariableGroupsManager(ADELib.Application application)
            : base(application)
        {

        }

        /// <summary>
        /// Creates a variable group with a provided name.
        /// </summary>
        /// <param name="variableGroupName"></param>
        public VariableGroup Create(string variableGroupName)
        {
            return varGroups_.Create(variableGroupName);
        }
        
        /// <summary>
        /// Creates an ADE variable represenation.
        /// </summary>
        /// <param name="variableGroupName">All variables are contained in a variable group.</param>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="type">The IEC type of the variable [BOOL, INT].</param>
        /// <param name="description">Any comments about the variable.</param>
        /// <param name="address">An IEC address for the variable.</param>
        /// <returns>A reference to the ADE object.</returns>
        public Variable CreateVariable(string variableGroupName, 
                                       string variableName, 
                                       string type, 
                                       string description, 
                                       string address)
        {
            return varGroups_.Item(variableGroupName).Variables.Create(variableName,
                                                                       type,
                                                                       AdeVariableBlockType.VblT_GBVL,
                                                                       description,
                                                                       null,
                                                                       address,
                                                                       false);
        }

        /// <summary>
        /// Searches to see if a variable group with the name provided is already defined.
        /// </summary>
        /// <param name="variableGroupName">A variable group name.</param>
        /// <returns>True if found, false if not.</returns>
        public bool FindVariableGroup(string variableGroupName)
        {
            if (variableGroupName == null) 
            {
                return false;
            }

            foreach (VariableGroup varGroup in varGroups_)
            {
                if (varGroup.Name.Contains(variableGroupName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rename the variable group from its current name to a new name.
        /// </summary>
        /// <param name="varGroupName">An existing variable group name.</param>
        /// <param name="newName">A new name for a variable group.</param>
        public void RenameVariable(string varGroupName, string newName)
        {
            VariableGroup variableGroup = GetVariableGroup(varGroupName);

            if (variableGroup != null)
            {
                variableGroup.Name = newName;
            }

        }
        
        /// <summary>
        /// Updates a variable's address within the provided group.
        /// </summary>
        /// <param name="groupName">The name of a variable group.</param>
        /// <param name="varName">The name of a variable to alter.</param>
        /// <param name="newAddress">The new address of the variable.</param>
        public void UpdateVariable(string groupName, string varName, string newAddress)
        {
            VariableGroup variableGroup = GetVariableGroup(groupName);
            if (variableGroup != null)
            {
                variableGroup.Variables.Item(varName).IecAddress = newAddress;
            }
        }

        /// <summary>
        /// Determines if a variable with a specific name has already been created in 
        /// the provided group
        /// </summary>
        /// <param name="groupName">The name of the variable group.</param>
        /// <param name="varName">The name of the variable to determine presence.</param>
        /// <returns>True if the variable exists in the group.</returns>
        public bool VariableInGroupExists(string groupName, string varName)
        {
            VariableGroup varGroup = GetVariableGroup(groupName);

            if((varGroup != null) && 
               (FindVariableInGroupImpl(varGroup, varName) != null))
            {
                return true;
            }
            
            return false;
        }

        private Variable FindVariableInGroupImpl(VariableGroup varGroup, string name)
        {
            System.Collections.IEnumerator varItr = varGroup.Variables.GetEnumerator();
            if (varItr != null)
            {
                while (varItr.MoveNext())
                {
                    if (((Variable)varItr.Current).Name.Equals(name))
                    {
                        return (Variable)varItr.Current;
                    }
                }
            }

            return null;
        }

        private VariableGroup GetVariableGroup(string variableGroupName)
        {
            if (variableGroupName == null)
            {
                return null;
            }

            foreach (VariableGroup varGroup in varGroups_)
            {
                if (varGroup.Name.Contains(variableGroupName))
                {
                    return varGroup;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves a list of variable groups that have already been configured.
        /// </summary>
        /// <returns>A list of group names</returns>
        public List<string> GetConfiguredList()
        {
            List<string> lst = new List<string>();

            foreach (VariableGroup varGroup in varGroups_)
            {
                if (IsConfiguredGroup(varGroup.Name))
                {
                    lst.Add(varGroup.Name);
                }
            }

            return lst;
        }

        /// <summary>
        /// Complete list of all variable groups.
        /// </summary>
        /// <returns>string list</returns>
        public override List<string> GetList()
        {
            List<string> lst = new List<string>();

            for(int idx=1; idx <= varGroups_.Count; idx++)
            {
                lst.Add(varGroups_.Item(idx).Name);
            }

            return lst;
        }


        /// <summary>
        /// Retrieves a reference to variable groups within a resource.
        /// </summary>
        /// <param name="configurationName">The name of a configuration.</param>
        /// <param name="resourceName">The name of a resourec.</param>
        /// <returns>True on success.</returns>
        public override bool GetReference(string configurationName, string resourceName)
        {
            if (varGroups_ == null)
            {
                try
                {
                    varGroups_ = (VariableGroups)application_.ActiveProject.Hardware.Configurations.Item(configurationName).Resources.Item(resourceName).Variables.Groups;
                    return true;
                }
                catch (System.Exception e)
                {
                    HandleException(e);
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Release variable groups after work has been completely finished.
        /// </summary>
        public override void ReleaseReference()
        {
            if (varGroups_ != null)
            {
                if (Marshal.IsComObject(varGroups_)) Marshal.ReleaseComObject(varGroups_);
                varGroups_ = null;
            }
            System.GC.Collect();
        }
        protected override void HandleException(System.Exception e)
        {
            MessageBox.Show(AutomationErrorStrings.GetVarGroupsObjFailed,
                                            AutomationErrorStrings.VariableGroupsFailedCaption,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Exclamation);
            ReleaseReference();
        }
    }
}
