using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ADELib;
using Microsoft.Win32;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.Automation
{
    public class MultiprogCommunicationFacade
    {
        private ADELib.Application application_;
        private MultiprogIoGroupsManager ioGroupsManager_;
        private MultiprogVariablesManager variablesManager_;
        private MultiprogVariableGroupsManager varGroupsManager_;
        private bool isApplicationExpress_;
        private string projectPath_;
        private string projectName_;
        private string currentResourceSettingsPath_;
        private List<string> createdGroupsDeviceList_;
        private List<string> createdIOGroupsList_;
        private PartIoGroupsVariableFactory factory_;
        private List<MultiprogConfiguration> currentConfigurationList_;
        private List<MultiprogResource> currentResourceList_;
        private MultiprogConfiguration currentConfiguration_;
        private MultiprogResource currentResource_;

        public event MultiprogProjectClosedEventHandler MultiprogProjectClosed;               
        public event MultiprogProjectSavedEventHandler MultiprogProjectSaved;

        public MultiprogCommunicationFacade(SqlCompactDBConnectionManager connectionManager)
        {
            if (null == connectionManager)
            {
                throw new ArgumentNullException();
            }

            projectPath_ = "";
            projectName_ = "";
            currentResourceSettingsPath_ = "";

            factory_ = new PartIoGroupsVariableFactory(connectionManager);

            //try to get open  motion works or start new motionworks
            try
            {
                application_ = new ADELib.Application();

                ioGroupsManager_  = new MultiprogIoGroupsManager(application_);
                variablesManager_ = new MultiprogVariablesManager(application_);
                varGroupsManager_ = new MultiprogVariableGroupsManager(application_);
            }
            catch (Exception)
            {
                MessageBox.Show(AutomationErrorStrings.ApplicationObjectFailure, 
                                AutomationErrorStrings.ApplicationObjectCaption, 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Exclamation);
                throw new UnableToConnectToMultiprogException();
            }

            //subscribe to multiprog project callback
            MultiprogProjectObserver projectObserver = new MultiprogProjectObserver();
            projectObserver.ProjectClosed += new ProjectClosedEventHandler(OnProjectClosed);

            //subscribe to multiprog project callback
            MultiprogSaveObserver saveObserver = new MultiprogSaveObserver();
            saveObserver.ProjectSaved += new ProjectSavedEventHandler(OnProjectSaved);

            // Must be set before LoadMotionWorksIECApplication, which picks the project extension
            // from it.
            isApplicationExpress_ = Environment.CommandLine.Contains("/express");            
            //if not currently open then open project
            if (! application_.IsProjectOpen() && !LoadMotionWorksIECApplication())
            {
                if (null != MultiprogProjectClosed)
                {
                    MultiprogProjectClosed();
                }

                return;
            }

            if (!application_.Visible)
            {
                application_.Visible = true;
            }

            //have multiprog observe
            application_.AdviseProjectObserver(projectObserver);

            //populate project information
            projectPath_ = ((Project)application_.ActiveProject).FullName;
            projectName_ = ((Project)application_.ActiveProject).Name;

            //build ioGroup types to check for 
            object[] types = new object[]{
                AdeObjectType.adeObjectTypeIoGroupInput,
                AdeObjectType.adeObjectTypeIoGroupOutput, 
                AdeObjectType.adeObjectTypeSaveAll,
                AdeObjectType.adeObjectTypeProject,
                AdeObjectType.adeObjectTypeVariableGroup,
                AdeObjectType.adeObjectTypeVariableGroupContent
            };

            //have multiprog call back when a save of an ioGroup is done
            application_.AdviseSaveObserver(saveObserver, ref types);
            // GetHardwareLists must run before SetResource, which looks the resource up in the
            // list it builds.
            GetHardwareLists();
            SetResource();

            /// keep track of what I create.  
            createdGroupsDeviceList_ = new List<string>();
            createdIOGroupsList_ = new List<string>();            
        }

        /// <summary>
        /// With no subscriber, a save returns false and a close returns true.
        /// </summary>
        private bool OnProjectSaved()
        {
            if (null != MultiprogProjectSaved)
            {
                return MultiprogProjectSaved();
            }
            return false;
        }

        private bool OnProjectClosed()
        {
            if (null != MultiprogProjectClosed)
            {
                return MultiprogProjectClosed();
            }
            return true;
        }

        /// <summary>
        /// Base directory of the project file
        /// </summary>
        public string ProjectDirectory
        {
            get
            {
                return projectPath_;
            }
        }

        public string ProjectName
        {
            get
            {
                return projectName_;
            }
        }

        /// <summary>
        /// Whether or not a project is currently open in motionworks
        /// </summary>
        /// <returns>True if open false if not open</returns>        
        public bool IsProjectOpened()
        {
            if (null == application_)
            {
                return false;
            }
            return application_.IsProjectOpen();
        }

        /// <summary>
        /// Cleans up managed and unmanaged references to motionworks
        /// </summary>
        /// <param name="disposing">Are managed reference being disposed or cleaned</param>
        public void Dispose(bool disposing)
        {
            // The COM application is released and set to null, so IsProjectOpened returns false
            // afterwards. The managers release their own references through ReleaseReferences.
            if (disposing)
            {
                //must release reference to multiprog applicaiton
                if (null != application_)
                {
                    //release reference to motion works application
                    if (Marshal.IsComObject(application_)) Marshal.ReleaseComObject(application_);
                    application_ = null;
                }

                ReleaseReferences();
            }
        }

        public List<DeviceNode> ValidateTaskListForController(DeviceNode controllerNode)
        {
            // All nodes under the controller are checked against the controller's own
            // configuration and resource indexes.
            return TaskNameValidator.GetInvalidTasksForResource(application_, controllerNode.ListNodes(),
                controllerNode.ControllerUtilities.Resource.ConfigurationIndex, controllerNode.ControllerUtilities.Resource.ResourceIndex);
        }

        private void HandleProjectOpenError(string message)
        {
            application_.Visible = true;
            MessageBox.Show(message, 
                            AutomationErrorStrings.ProjectOpenCaption, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Opens a current motion works application file
        /// </summary>
        /// <returns>true if a motion works file is open</returns>
        private bool LoadMotionWorksIECApplication()
        {
            //get reg key for default location of project.
            RegistryKey regKey = Registry.LocalMachine;           
            regKey = regKey.OpenSubKey(@"SOFTWARE\Ixbeza\Installation\MULTIPROG");

            Object valueOfRegKey = regKey == null ? null : regKey.GetValue("Project_Path");

            //setup up a dialog box for opening files
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Convert.ToString of a null registry value gives an empty string, so the dialog
            // starts in its default folder.
            openFileDialog.InitialDirectory = Convert.ToString(valueOfRegKey);
            if (regKey != null) regKey.Close();

            //ensure that MELNENO 2.0 is not visible before user selects path.
            //The Visible property below also brings focus to the app, allow app to 
            //stay out of sight until user selects project path.
            if (application_.Visible)
            {
                application_.Visible = false;
            }

            //for express the valid extensions is mwe otherwise mwt
            string validExtension = ".mwt";
            if (isApplicationExpress_)
            {
                validExtension = ".mwe";
            }

            //build dialog box
            openFileDialog.Title = OpenProjectDialogStrings.DialogTitle;
            openFileDialog.FileName = "";
            openFileDialog.Filter = String.Format("{0} (*{1})|*{2}", OpenProjectDialogStrings.FileDescription,
                                                                   validExtension, validExtension);

            //open file dialog and only have valid file extensions display
            string path = "";
            // CheckFileExists is the dialog option, which defaults to true. It makes the dialog
            // refuse missing files rather than test the file itself here.
            if ((DialogResult.OK == openFileDialog.ShowDialog()) && 
                openFileDialog.CheckFileExists)
            {
                path = openFileDialog.FileName;

                // Contains on the lowered name accepts the extension anywhere in the file name,
                // not only at the end.
                if (openFileDialog.FileName.ToLower().Contains(validExtension))
                {
                    //attempt to open the project, needed for embedded instance of multiprog
                    //or to throw an exception if project needs to be upgraded.
                    try
                    {
                        // The project is opened only if none is open yet. An exception, such as
                        // one for a project that needs upgrading, is shown to the user and not
                        // retried.
                        if (!application_.IsProjectOpen())
                        {
                            application_.OpenProject(path, AdeConfirmRule.adeConfirmOpenProjectIfOk);
                        }
                    }
                    //if the project needs to be updated it will require confirmation from the user
                    //do not force it, just catch it and display a message.
                    catch (Exception)
                    {
                        HandleProjectOpenError(AutomationErrorStrings.ProjectOpenError);
                    }                    
                }
                else
                {
                    HandleProjectOpenError(AutomationErrorStrings.ProjectTypeInvalid);
                }                              
            }           
            else if (!application_.Visible)
            {
                application_.Visible = true;
            }

            // Success is judged by the IDE's own state, not by whether the dialog or the open call
            // succeeded.
            return application_.IsProjectOpen();
        }

        /// <summary>
        /// Sends an IP Address to the current resource if a settings file is found for this
        /// resource
        /// </summary>
        /// <param name="address">IP Address to inject into settings file</param>
        public void SendIpAddress(string address)
        {
            // Reads and writes the settings file of the resource chosen by SetResource. The path
            // is empty until then, and null if it could not be built.
            ResourceIP.SetResourceIP(currentResourceSettingsPath_, address);
        }

        /// <summary>
        /// Gets the IP Address from the current resources settings file
        /// </summary>
        /// <returns></returns>
        public System.Net.IPAddress GetIpAddress()
        {
            return ResourceIP.GetResourceIP(currentResourceSettingsPath_);
        }

        private string GetStartingAddress(string ioGroupName)
        {
            int startingAddress = ioGroupsManager_.GetStartAddress(ioGroupName);
            // -1 means the group was not found. The exception ends this device's pass and is
            // caught in CreateAllMultiprogVariables.
            if (-1 == startingAddress)
            {
                throw new Exception( "IoGroup Was Not Found");
            }

            return startingAddress.ToString();
        }

        /// <summary>
        /// Selects and creates variables in a variable table group for a device.
        /// </summary>
        /// <param name="variableStartingAddress">Starting address for variables to be added</param>
        /// <param name="variableGroupName">Name of the variable group (name of the device group changes depending on the
        /// type of io starting address type (bit /byte) and the length of io, also must include the io group name because
        /// multiple io groups may be associated to a single device.
        /// </param>
        /// <param name="variableList">Variables to be created for the device</param>
        private void SelectVariablesToCreate(string variableStartingAddress, string variableGroupName,
                                           List<MultiprogVariable> variableList, string uniqueIdentifier)
        {                       
            int invalidCounter = -1;
            if (0 == variableList.Count)
            {
                return;
            }
            
            //if an error was flagged then don't create variables.
            if (Convert.ToInt32(variableStartingAddress) != invalidCounter)
            {
                foreach (MultiprogVariable item in variableList)
                {
                    varGroupsManager_.CreateVariable(variableGroupName, BuildDeviceVariableName(
                                                     item.VariableName, uniqueIdentifier), item.VariableType, item.Description,
                                                     BuildIoAddress(item, variableStartingAddress));
                }
            }
        }

        /// <summary>
        /// Creates the status variable for network devices
        /// </summary>
        /// <param name="node">Network device</param>
        /// <param name="groupName">Variable group name</param>
        /// <param name="ioGroupName">Name of the io group holding the status variable</param>
        private void CreateStatusVariable(DeviceNode node, string groupName, string ioGroupName)
        {
            int invalidCounter = -1;
            string statusVarDescription = AutomationInfoStrings.StatusVariableModificationsMessage + node.Name +
                                          " " + AutomationInfoStrings.StatusVariableDescription + ioGroupName;
            string modbusStatusVarAddress;
            invalidCounter = GetStatusVariableAddress(ioGroupName, out modbusStatusVarAddress);

            //if an error was flagged then don't create variables.
            if (invalidCounter >= 0)
            {
                varGroupsManager_.CreateVariable(groupName, node.Io.NetworkIo.StatusVariable,
                    "WORD", statusVarDescription, modbusStatusVarAddress);
            }
        }

        /// <summary>
        /// Gets Status Variable Address in Multiprog
        /// </summary>
        /// <param name="ioGroupName">Ethernet IO Group Name</param>
        /// <returns>address of the status variable</returns>
        private int GetStatusVariableAddress(string ioGroupName, out string statusVarAddress)
        {
            int topLengthOfDataArea;
            int moduleIoOffset = -1;
            int ioGroupLength = -1;

            moduleIoOffset = ioGroupsManager_.GetStartAddress(ioGroupName, out ioGroupLength);

            // The status variable occupies the last 2 bytes of the io group
            topLengthOfDataArea = moduleIoOffset + ioGroupLength - 2;
            statusVarAddress = "%IW" + topLengthOfDataArea;

            return topLengthOfDataArea;
        }

        /// <summary>
        /// Creates io groups on the current resource for a network device
        /// </summary>
        /// <param name="deviceNode">Network device from network model</param>
        /// <param name="groupAccessType">ADE AccessType for function to perform (input /output)</param>
        /// <param name="analog">Is the io group analog or digital</param>
        /// <returns>Returns a starting address for the ioGroup</returns>
        private Dictionary<string, string> CreateIoGroups(DeviceNode deviceNode,
                                                          AdeIoGroupAccessType groupAccessType,
                                                          bool analog)
        {
            Dictionary<string, string> ioGroupNameList = new Dictionary<string, string>();
            PartIoSizes partSize = factory_.GetIoSizes(deviceNode.NodePart.PartNumber);
            MultiprogIoTypeData ioGroupData = MultiprogIoTypeData.CreateIoGroupData(groupAccessType, partSize);

            if (ioGroupData.ByteCountToCheck > 0 || ioGroupData.AnalogByteCountToCheck > 0)
            {
                String description;
                String ioGroupName;
                Int32 ret;
                Int32 invalidAddress = -1;
                string partNumber = ProConOsDataFactory.GetDeviceId(deviceNode);
                List<ProConOsData> itemList = ProConOsDataFactory.GetData(
                    deviceNode, 
                    groupAccessType.Equals(AdeIoGroupAccessType.adeIgatInput));

                foreach (ProConOsData proConOsItem in itemList)
                {
                    // Only items whose driver matches the analog flag are handled. Each call
                    // builds either the analog groups or the digital groups, never both.
                    if (ProConOsIoDriverNames.Analog.Equals(proConOsItem.DriverName) != analog)
                        continue;

                    ioGroupName = IoGroupNameBuilder.BuildIoGroupName(proConOsItem.UniqueId, groupAccessType);
                    description = IoGroupNameBuilder.BuildIoGroupDescription(deviceNode.DefaultName, partNumber, groupAccessType);

                    int length = ioGroupData.ByteCountToCheck;

                    if (ProConOsIoDriverNames.Analog.Equals(proConOsItem.DriverName))
                        length = ioGroupData.AnalogByteCountToCheck;

                    ret = ioGroupsManager_.FindIoGroup(ioGroupName, description, length, deviceNode.Io.Task);

                    //if return = 1 then ioGroup has correct name )
                    //create a variable group with starting address
                    if (MultiprogIoGroupFound.Found == ret)
                    {
                        // Dictionary.Add throws if two items build the same IO group name.
                        ioGroupNameList.Add(ioGroupName, GetStartingAddress(ioGroupName));
                    }
                    //if return = 3 then ioGroup exists but has to be updated
                    else if (MultiprogIoGroupFound.FoundUpdateNeeded == ret)
                    {
                        //update ioGroup
                        ioGroupsManager_.UpdateIoGroup(ioGroupName, ioGroupData, proConOsItem, 
                                                                          deviceNode.Io.Task, invalidAddress, description);
                        ioGroupNameList.Add(ioGroupName, GetStartingAddress(ioGroupName));
                    }
                    //if return = 0 then either ioGroup doesn't exist or not part
                    //of the task, need to create, populate variables.
                    else
                    {
                        //delete the improper IOgroup if it already exists
                        if (MultiprogIoGroupFound.FoundNameOnly == ret)
                        {
                            ioGroupsManager_.RemoveIoGroup(ioGroupName);
                        }

                        ioGroupsManager_.CreateIoGroup(ioGroupName, ioGroupData, proConOsItem,
                                                                         deviceNode.Io.Task, invalidAddress, description);
                                                                        
                        ioGroupNameList.Add(ioGroupName, GetStartingAddress(ioGroupName));
                    }                    
                }
            }
            return ioGroupNameList;
        }

        /// <summary>
        /// Creates io groups on the current resource for a network device
        /// </summary>
        /// <param name="deviceNode">ADE.Network device from network model</param>
        /// <param name="groupAccessType">ADE AccessType for function to perform (input /output)</param>
        /// <returns>Returns the address range for the ioGroup</returns>
        private String CreateNetworkIoGroup(DeviceNode deviceNode, AdeIoGroupAccessType groupAccessType,
                                          int inputSize, int outputSize, string ioGroupName,
                                          int parameterOne, bool inputGroupWithStatus)
        {
            String finalIoGroupName = "";
            int length   = 0 ;
            PartIoSizes partSize = new PartIoSizes(inputSize, outputSize);
            MultiprogIoTypeData ioGroupData = MultiprogIoTypeData.CreateIoGroupData(groupAccessType, partSize);
            string description = IoGroupNameBuilder.BuildNetworkDescription(deviceNode.DefaultName, groupAccessType);
            int invalidAddress = -1;

            //if the driver type has no associated io inside the device being swept
            //then return and move on to the next driver type & device.
            if (ioGroupData.ByteCountToCheck < 1 || ioGroupName.Equals(""))
            {
                return "";
            }

            
            if (inputGroupWithStatus)
            {
                // The status WORD sits in the last 2 bytes. The reported range leaves it out, but
                // FindIoGroup below still checks the full byte count. Example: 8 bytes starting at
                // 10 shows "%IB10 - %IB15", and the status word is at %IW16.
                length = ioGroupData.ByteCountToCheck - 2; //remove status variable
            }
            else
            {
                length = ioGroupData.ByteCountToCheck;
            }

            
            
            Int32 ret = ioGroupsManager_.FindIoGroup(ioGroupName, description, ioGroupData.ByteCountToCheck, deviceNode.Io.Task);
            //if return = 1 then ioGroup has correct name then
            //build the address range of the existing group
            if (MultiprogIoGroupFound.Found == ret)
            {
                finalIoGroupName = BuildAddressRange(ioGroupName, groupAccessType, length);
            }
            else
            {
                if (MultiprogIoGroupFound.FoundNameOnly == ret)
                {
                    //delete the improper IOgroup if it already exists
                    ioGroupsManager_.RemoveIoGroup(ioGroupName);
                }
                // Only the first data item is used, and its first parameter is set to the network
                // device id.
                List<ProConOsData> data = ProConOsDataFactory.GetData(
                    deviceNode, 
                    groupAccessType.Equals(AdeIoGroupAccessType.adeIgatInput));
                    
                data[0].SetParameterOne(parameterOne);

                // FoundNameOnly falls through to create after the old group is removed.
                if (MultiprogIoGroupFound.FoundUpdateNeeded == ret)
                {
                    //update ioGroup
                    ioGroupsManager_.UpdateIoGroup(ioGroupName, ioGroupData, data[0],
                                                                      deviceNode.Io.Task, invalidAddress,
                                                                      IoGroupNameBuilder.BuildNetworkDescription(deviceNode.DefaultName, groupAccessType));
                }
                else
                {
                    ioGroupsManager_.CreateIoGroup(ioGroupName, ioGroupData, data[0],
                                                                     deviceNode.Io.Task, invalidAddress,
                                                                     IoGroupNameBuilder.BuildNetworkDescription(deviceNode.DefaultName, groupAccessType));
                }

                //need to return nice address range
                finalIoGroupName = BuildAddressRange(ioGroupName, groupAccessType, length);
            }
            return finalIoGroupName;
        }

        /// <summary>
        /// Creates a variable table group and the variables for the EIP network iogroup
        /// of a given device as well as full iogroup names
        /// </summary>
        /// <param name="deviceNode">Network device from network model</param>
        /// <param name="removedStatusVariables">Status variables to be removed</param>
        /// <returns>false if the device has no assemblies</returns>
        private bool CreateEIPIoGroups(DeviceNode deviceNode, List<string>removedStatusVariables)
        {
            int sizeOfInputGroup = 0;
            int sizeOfOutputGroup = 0;
            int networkDeviceId = 0;
            string variableGroupName = null;
            string ioGroupName = null;
            string finalInputIoGroupName = "";
            string finalOutputIoGroupName = "";
            bool statusGroupStatus = false;

            //check for null object
            if (null == deviceNode.Io.InputAssembly && null == deviceNode.Io.OutputAssembly)
            {
                return false;
            }

            networkDeviceId = deviceNode.Io.NetworkIo.Id;
            AdeIoGroupAccessType groupAccessType = AdeIoGroupAccessType.adeIgatInput;
            if (null!= deviceNode.Io.InputAssembly && deviceNode.Io.InputAssembly.Size > 0)
            {
                // Pads odd sizes to even and reserves 2 bytes for the status word at the end. An
                // input assembly of 5 gives 8 (6 plus 2), and 4 gives 6.
                if (0 != deviceNode.Io.InputAssembly.Size%2)
                {
                    sizeOfInputGroup = deviceNode.Io.InputAssembly.Size + 3;
                }
                else
                {
                    sizeOfInputGroup = deviceNode.Io.InputAssembly.Size + 2;
                }

                ioGroupName = deviceNode.Io.InputAssembly.IoGroup;
                //check the type of driver for the device
                finalInputIoGroupName = CreateNetworkIoGroup(deviceNode, groupAccessType, sizeOfInputGroup, sizeOfOutputGroup, ioGroupName,
                                                             networkDeviceId, true);
                
                variableGroupName = BuildNetworkVariableGroupName(deviceNode.Name,
                                                                          ioGroupName, finalInputIoGroupName);
            }
            else if (null != deviceNode.Io.OutputAssembly)
            {
                sizeOfInputGroup = 2;
                ioGroupName = "i" + deviceNode.Io.EipIoGroup;
                finalInputIoGroupName = CreateNetworkIoGroup(deviceNode, groupAccessType, sizeOfInputGroup, sizeOfOutputGroup, ioGroupName,
                                                             networkDeviceId, false);
                variableGroupName = BuildStatusVariableGroupName(deviceNode.Name, ioGroupName);
                statusGroupStatus = true;
            }           

            if (0 < sizeOfInputGroup)
            {
                //create variable group
                string variableGroupNameForInput = BuildDeviceGroupName(deviceNode.Name, ioGroupName, statusGroupStatus);
                // The short group name is looked up. If it is found, the group is renamed to the
                // full name with the current address range; otherwise a new group is created under
                // the full name.
                if (false == varGroupsManager_.FindVariableGroup(variableGroupNameForInput))
                {
                    varGroupsManager_.Create(variableGroupName);
                }
                else
                {
                    varGroupsManager_.RenameVariable(variableGroupNameForInput, variableGroupName);
                }

                if (varGroupsManager_.VariableInGroupExists(variableGroupName, deviceNode.Io.NetworkIo.StatusVariable))
                {
                    string networkStatusVarAddress = "";
                    GetStatusVariableAddress(ioGroupName,
                        out networkStatusVarAddress);
                    varGroupsManager_.UpdateVariable(variableGroupNameForInput, deviceNode.Io.NetworkIo.StatusVariable, networkStatusVarAddress);
                }
                else
                {
                    CreateStatusVariable(deviceNode, variableGroupName, ioGroupName);
                }

                // The status variable is still in use, so it is taken off the list that
                // RemoveVariables deletes later.
                if (removedStatusVariables.Contains(deviceNode.Io.NetworkIo.StatusVariable))                
                {
                    removedStatusVariables.Remove(deviceNode.Io.NetworkIo.StatusVariable);
                }

                /// Keep track of IO groups touched
                AddCreatedIoGroup(ioGroupName);
                AddCreatedDeviceGroup(variableGroupNameForInput);

            }
            // Reset so the output group's PartIoSizes carries no input bytes.
            sizeOfInputGroup = 0;

            if (null != deviceNode.Io.OutputAssembly && deviceNode.Io.OutputAssembly.Size > 0)
            {
                sizeOfOutputGroup = deviceNode.Io.OutputAssembly.Size;
                groupAccessType = AdeIoGroupAccessType.adeIgatOutput;
                ioGroupName = deviceNode.Io.OutputAssembly.IoGroup;
                //check the type of driver for the device
                finalOutputIoGroupName = CreateNetworkIoGroup(deviceNode, groupAccessType, sizeOfInputGroup, sizeOfOutputGroup, ioGroupName,
                                                              networkDeviceId, false);
                
                variableGroupName = BuildNetworkVariableGroupName(deviceNode.Name,
                                                                          ioGroupName, finalOutputIoGroupName);
                //create variable group
                string variableGroupNameForOutput = BuildDeviceGroupName(deviceNode.Name, ioGroupName, false);
                if (false == varGroupsManager_.FindVariableGroup(variableGroupNameForOutput))
                {
                    varGroupsManager_.Create(variableGroupName);
                }
                else
                {
                    varGroupsManager_.RenameVariable(variableGroupNameForOutput, variableGroupName);
                }

                /// Keep track of IO groups touched
                AddCreatedIoGroup(ioGroupName);
                AddCreatedDeviceGroup(variableGroupNameForOutput);

            }
            

            return true;            
        }

        /// <summary>
        /// Creates a variable table group and the variables for the Modbus network iogroup
        /// of a given device as well as full iogroup names.  ModbusTcp devices may have
        /// multiple datablocks.
        /// </summary>
        /// <param name="deviceNode">Network device from network model</param>
        /// <param name="removedStatusVariables">Status variables to be removed</param>
        /// <returns>false if the device has no data blocks</returns>
        private bool CreateModbusIoGroups(DeviceNode deviceNode, List<String>removedStatusVariables)
        {
            String statusVarGroupName = null;
            String variableGroupName = null;
            String modbusIoGroupName = null;
            String statusIoGroupName = null;

            //check for null object
            if (false == deviceNode.Io.HasDataBlocks())
            {
                return false;
            }

            ModbusDataBlock needsStatus = null;      
            ModbusDataBlock defaultStatus = null;            

            IEnumerator<ModbusDataBlock> dataBlocks = deviceNode.Io.GetDataBlocks();
            while (dataBlocks.MoveNext())
            {
                ModbusDataBlock item = dataBlocks.Current;
                int sizeOfInputGroup = 0;
                int sizeOfOutputGroup = 0;
                int networkDeviceId = 0;

                String finalNetworkIoGroupName = "";
                String variableGroupNameForNetwork = null;
                String ioGroupName = null;
                AdeIoGroupAccessType groupAccessType = AdeIoGroupAccessType.adeIgatInput;
                Boolean statusGroupStatus = false;
               
                // The first block of any direction is remembered. It is used to build a 2-byte
                // status input group if no input block turns up.
                if (null == defaultStatus)
                {
                    defaultStatus = item;
                }

                //find the first data block
                networkDeviceId = Convert.ToInt32(item.Id);

                //required in order for ArchiveData to work properly.   
                (deviceNode.NodeType as Ixbeza.IEC61131.NetworkModel.ModbusNodeType).Id = networkDeviceId;
                
                if(item.FunctionCode.Input)
                {
                    ioGroupName = "i" + item.IoGroup;
                    groupAccessType = AdeIoGroupAccessType.adeIgatInput;
                    sizeOfInputGroup = item.NumberOfItems;
                    if (item.FunctionCode.FirmwareName.ToLower().Contains("register")) //register
                    {
                        // Register items take 2 bytes each. Anything whose firmware name lacks
                        // "register" is sized as coils.
                        sizeOfInputGroup = sizeOfInputGroup * 2;
                    }
                    else //coils
                    {
                        sizeOfInputGroup = CalculateSizeForCoils(sizeOfInputGroup);                            
                    }
                    //find blocks with io in them                    
                    if (null == needsStatus)
                    {                                                
                        needsStatus = item;
                        statusGroupStatus = true;
                        sizeOfInputGroup = sizeOfInputGroup + 2;
                    }
                }
                else
                {
                    ioGroupName = "o" + item.IoGroup;
                    groupAccessType = AdeIoGroupAccessType.adeIgatOutput;
                    sizeOfOutputGroup = item.NumberOfItems;
                    if (item.FunctionCode.FirmwareName.ToLower().Contains("register")) //register
                    {
                        sizeOfOutputGroup = sizeOfOutputGroup * 2;
                    }
                    else //coils
                    {
                        sizeOfOutputGroup = CalculateSizeForCoils(sizeOfOutputGroup);                            
                    }
                }

                finalNetworkIoGroupName = CreateNetworkIoGroup(deviceNode, groupAccessType, sizeOfInputGroup, sizeOfOutputGroup, ioGroupName,
                                                                  networkDeviceId, statusGroupStatus);

                //create variables for ethernet device
                variableGroupName = BuildNetworkVariableGroupName(deviceNode.Name, ioGroupName, finalNetworkIoGroupName);
                
                //create variable group
                variableGroupNameForNetwork = BuildDeviceGroupName(deviceNode.Name, ioGroupName, false);                
                if (false == varGroupsManager_.FindVariableGroup(variableGroupNameForNetwork))
                {
                    varGroupsManager_.Create(variableGroupName);
                }
                else
                {
                    varGroupsManager_.RenameVariable(variableGroupNameForNetwork, variableGroupName);
                }

                /// Keep track of IO groups touched
                AddCreatedIoGroup(ioGroupName);
                AddCreatedDeviceGroup(variableGroupNameForNetwork);                

                if (statusGroupStatus)
                {
                    modbusIoGroupName = variableGroupName;
                    statusVarGroupName = variableGroupNameForNetwork;
                    statusIoGroupName = ioGroupName;
                }
            }

            String statusVariable = deviceNode.Io.NetworkIo.StatusVariable;
            // in the case where no IO exists on the device need to create a status group.
            if (null == needsStatus)
            {
                statusIoGroupName = "i" + defaultStatus.IoGroup;
                modbusIoGroupName = BuildStatusVariableGroupName(deviceNode.Name, statusIoGroupName);
                statusVarGroupName = BuildDeviceGroupName(deviceNode.Name, statusIoGroupName, true);

                int sizeOfInputGroup = 2;
                int sizeOfOutputGroup = 0;
                AdeIoGroupAccessType groupAccessType = AdeIoGroupAccessType.adeIgatInput;
                int networkDeviceId = deviceNode.Io.NetworkIo.Id;
                CreateNetworkIoGroup(deviceNode, groupAccessType, sizeOfInputGroup, sizeOfOutputGroup, statusIoGroupName,
                                                                  networkDeviceId, false);
                AddCreatedIoGroup(statusIoGroupName);

                //create variable group
                if (false == varGroupsManager_.FindVariableGroup(statusVarGroupName))
                {
                    varGroupsManager_.Create(modbusIoGroupName);
                }
                else
                {
                    varGroupsManager_.RenameVariable(statusVarGroupName, modbusIoGroupName);
                }

                AddCreatedDeviceGroup(statusVarGroupName);
            }
        
            if (varGroupsManager_.VariableInGroupExists(modbusIoGroupName, statusVariable))
            {
                string statusVarAddrInModule = "";
                GetStatusVariableAddress(statusIoGroupName, out statusVarAddrInModule);
                varGroupsManager_.UpdateVariable(statusVarGroupName, statusVariable, statusVarAddrInModule);
            }
            else
            {
                CreateStatusVariable(deviceNode, modbusIoGroupName, statusIoGroupName);
            }                     

            if (removedStatusVariables.Contains(statusVariable))
            {
                removedStatusVariables.Remove(statusVariable);                
            }
                        
            return true;
        }

        /// <summary>
        /// Creates variables for a Ethernet network device iogroup
        /// of a given device as well as creates variable table group names.
        /// </summary>
        /// <param name="deviceNode">ADE.Ethernet device</param>
        /// <returns>name of the variable group</returns>
        private string CreateVariablesInMultiprog(DeviceNode deviceNode)
        {
            //build device variable group names
            string variableGroup = BuildDeviceVariableGroupName(deviceNode);
            
            //check if the variable group exists if it does don't update the table
            if (varGroupsManager_.FindVariableGroup(variableGroup))
            {
                CreateExistingIoGroups(deviceNode, AdeIoGroupAccessType.adeIgatInput, true);
                CreateExistingIoGroups(deviceNode, AdeIoGroupAccessType.adeIgatInput, false);
                CreateExistingIoGroups(deviceNode, AdeIoGroupAccessType.adeIgatOutput, true);
                CreateExistingIoGroups(deviceNode, AdeIoGroupAccessType.adeIgatOutput, false);
            }
            else
            {
                varGroupsManager_.Create(variableGroup);
                CreateVariablesInGroup(deviceNode, variableGroup, AdeIoGroupAccessType.adeIgatInput, false);
                CreateVariablesInGroup(deviceNode, variableGroup, AdeIoGroupAccessType.adeIgatInput, true);
                CreateVariablesInGroup(deviceNode, variableGroup, AdeIoGroupAccessType.adeIgatOutput, false);
                CreateVariablesInGroup(deviceNode, variableGroup, AdeIoGroupAccessType.adeIgatOutput, true);
            }

            /// keep track of device IO group touched
            AddCreatedDeviceGroup(variableGroup);

            // The name always contains "<", so it is never empty, and CreateVariables reports
            // success for these device types.
            return variableGroup;
        }

        private void CreateExistingIoGroups(DeviceNode deviceNode, AdeIoGroupAccessType type, bool analog)
        {
            MultiprogVariableFactory.GetVariableList(deviceNode, type, analog);

            Dictionary<string, string> ioGroupStartingAddressMap = CreateIoGroups(deviceNode, type, analog);

            foreach (KeyValuePair<string, string> ioGroupPair in ioGroupStartingAddressMap)
            {
                /// keep track of IO group touched
                AddCreatedIoGroup(ioGroupPair.Key);
            }
        }

        private void CreateVariablesInGroup(DeviceNode deviceNode, string variableGroupName, 
            AdeIoGroupAccessType type, bool analog)
        {
            List<MultiprogVariable> variableList = MultiprogVariableFactory.GetVariableList(
                deviceNode, type, analog);

            Dictionary<string, string> ioGroupStartingAddressMap = CreateIoGroups(deviceNode, type, analog);

            if (ioGroupStartingAddressMap.Count > 0)
            {
                foreach (KeyValuePair<string, string> ioGroupPair in ioGroupStartingAddressMap)
                {
                    /// keep track of IO group touched
                    AddCreatedIoGroup(ioGroupPair.Key);

                    SelectVariablesToCreate(ioGroupPair.Value, variableGroupName, variableList,
                        DeviceNodeUtilities.GetUniqueId(deviceNode));
                }
            }
        }

        private void AddCreatedIoGroup(string ioGroupName)
        {
            if (!createdIOGroupsList_.Contains(ioGroupName))
            {
                createdIOGroupsList_.Add(ioGroupName);
            }
        }

        private void AddCreatedDeviceGroup(string deviceGroupName)
        {
            if (!createdGroupsDeviceList_.Contains(deviceGroupName))
            {
                createdGroupsDeviceList_.Add(deviceGroupName);
            }
        }

        /// <summary>
        /// Accquire references to all object needed to interact with Multiprog Database
        /// </summary>
        /// <returns>True if all objects referenced, false otherwise</returns>
        private  bool GetReferences()
        {
            // Uses short-circuit evaluation: a later manager is not asked if an earlier one
            // failed. On any failure all three are released, so callers never hold a partial set.
            bool retVal = ioGroupsManager_.GetReference(currentResource_.ConfigurationName,
                                                        currentResource_.ResourceName);

            retVal = retVal && varGroupsManager_.GetReference(currentResource_.ConfigurationName,
                                                                         currentResource_.ResourceName);

            retVal = retVal && variablesManager_.GetReference(currentResource_.ConfigurationName,
                                                              currentResource_.ResourceName);

            if (!retVal)
            {
                ReleaseReferences();
            }

            return retVal;
        }

        /// <summary>
        /// Release all references to Multiprog Database objects
        /// </summary>
        private  void ReleaseReferences()
        {
            if (null != ioGroupsManager_)
            {
                ioGroupsManager_.ReleaseReference();
            }            

            if (null != variablesManager_)
            {
                variablesManager_.ReleaseReference();
            }

            if (null != varGroupsManager_)
            {
                varGroupsManager_.ReleaseReference();
            }
        }

        /// <summary>
        /// Creates variables on the current resource for Multiprog
        /// </summary>
        /// <param name="node">ADE.device network model</param>
        /// <returns>true if the operation succeeded</returns>
        public bool CreateAllMultiprogVariables(DeviceNode node, List<string> removedStatusVariables)
        {
            bool retVal = false;
            bool failed = false;

            if (GetReferences())
            {
                foreach (DeviceNode item in node.ListNodes())
                {
                    // Each device is tried on its own, so one device throwing does not stop the
                    // others from being processed.
                    try
                    {
                        CreateVariables(item, removedStatusVariables);
                        retVal = true;
                    }
                    catch(Exception)
                    {
                        failed = true;
                    }
                }
                // If any device threw, both tracking lists are cleared and the removal pass is
                // skipped. Incomplete lists would make RemoveUnneededVariables delete the groups
                // of the devices that failed.
                if (failed)
                {
                    retVal = false;
                    createdIOGroupsList_.Clear();
                    createdGroupsDeviceList_.Clear();
                }
                else
                {
                    RemoveUnneededVariables(removedStatusVariables);
                }

            }
            ReleaseReferences();

            // This throws whenever nothing succeeded. That includes GetReferences failing, a node
            // list with no children, or any single device failing.
            if (false == retVal)
            {
                throw new IOGroupsDialogOpenException();
            }

            return retVal;
        }

        /// <summary>
        /// Sweeps a node and checks its nodetype in order to call the proper methods to create
        /// variables in Multiprog for a network model node
        /// </summary>
        /// <param name="deviceNode">ADE.device network model</param>
        /// <param name="removedStatusVariables">Status variables to be removed</param>
        /// <returns>true if the operation succeeded</returns>
        private bool CreateVariables(DeviceNode deviceNode, List<string> removedStatusVariables)
        {
            bool retVal = false;

            if (null == deviceNode)
            {
                throw new ArgumentNullException();
            }

            if (null == deviceNode.NodeType)
            {
                return false;
            }

            // Dispatch is by full type name string. Renaming or moving one of these types makes it
            // fall into default silently, with no variables created.
            switch (deviceNode.NodeType.GetType().FullName)
            {
                //old devices and module part numbers can conform to the same logic
                case "Ixbeza.IEC61131.NetworkModel.AxisNodeType":
                case "Ixbeza.IEC61131.NetworkModel.ModuleNodeType":
                case "Ixbeza.IEC61131.NetworkModel.MLinkIoNodeType":
                case "Ixbeza.IEC61131.NetworkModel.MLinkNodeType":
                    // Devices named "counter" (any case) are skipped and return false.
                    if (deviceNode.Name.ToLower().Equals("counter"))
                    {
                        break;
                    }

                    if (false == CreateVariablesInMultiprog(deviceNode).Equals(""))
                    {
                        retVal = true;
                    }
                    break;

                case "Ixbeza.IEC61131.NetworkModel.EipNodeType":
                    retVal = CreateEIPIoGroups(deviceNode, removedStatusVariables);
                    break;

                case "Ixbeza.IEC61131.NetworkModel.ModbusNodeType":
                    retVal = CreateModbusIoGroups(deviceNode, removedStatusVariables);
                    break;

                // The controller network branches leave retVal false. Callers only record the
                // return value; exceptions are what mark a failure.
                case "Ixbeza.IEC61131.NetworkModel.EthernetNetworkNodeType":
                    CreateControllerEthernetGroups(deviceNode);
                    break;

                case "Ixbeza.IEC61131.NetworkModel.ModbusNetworkNodeType":
                    CreateControllerModbusGroups(deviceNode);
                    break;

                default:
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Create Controller EtherNet Groups
        /// </summary>
        /// <param name="deviceNode">device node object</param>
        private void CreateControllerEthernetGroups(DeviceNode deviceNode)
        {
            AdeIoGroupAccessType groupAccessType;
            string ioPrefix = "";
            int checkInputSize, checkOutputSize, ioByteSize = 0;
            string ioGroupName = "";
            MultiprogIoTypeData ioGroupData;
            string finalIoGroupName, description;
            int startAddress, length;
            bool updatedIoGroup;
            int returnCode;

            foreach (int serverInstance in deviceNode.Io.ServerAssemblyInstances)
            {
                // output instances
                if (serverInstance >= 101 && serverInstance <= 106)
                {
                    groupAccessType = AdeIoGroupAccessType.adeIgatOutput;

                    // Odd instances are bools & even are analog
                    checkOutputSize = 1 == serverInstance % 2 ? 128 : 256;
                    checkInputSize = 0;
                    ioByteSize = checkOutputSize;

                    ioGroupName = "Output";
                    ioPrefix = "Q";
                }
                else // input instances
                {
                    groupAccessType = AdeIoGroupAccessType.adeIgatInput;

                    // Odd instances are bools & even are analog
                    checkInputSize = 1 == serverInstance % 2 ? 128 : 256;
                    checkOutputSize = 0;
                    ioByteSize = checkInputSize;

                    ioGroupName = "Input";
                    ioPrefix = "I";
                }
               
                ioGroupData = MultiprogIoTypeData.CreateIoGroupData(groupAccessType,
                    new PartIoSizes(checkInputSize, checkOutputSize));
                finalIoGroupName = IoGroupNameBuilder.EipIoGroupName(serverInstance);
                description = IoGroupNameBuilder.BuildNetworkDescription(deviceNode.DefaultName,
                    groupAccessType);

                startAddress = 0;
                length = 0;
                updatedIoGroup = false;

                returnCode = ioGroupsManager_.FindIoGroup(finalIoGroupName, description,
                    ioGroupData.ByteCountToCheck, deviceNode.Io.Task);

                // Match exists
                if (MultiprogIoGroupFound.Found == returnCode)
                {
                    // An existing match is reused as it is; its start and length feed the table
                    // name below.
                    startAddress = ioGroupsManager_.GetStartAddress(finalIoGroupName);
                    length = ioGroupsManager_.GetLength(finalIoGroupName);
                }
                else
                {
                    // The variable table is created only when no group of this name existed
                    // before. After a name-only match is removed and recreated, or after an
                    // update, no new table is made.
                    updatedIoGroup = true;

                    // Delete the improper IO group if it already exists
                    if (MultiprogIoGroupFound.FoundNameOnly == returnCode)
                    {
                        ioGroupsManager_.RemoveIoGroup(finalIoGroupName);
                        updatedIoGroup = false;
                    }

                    IoGroup ioGroup = null;

                    // This IO group has been changed, update it
                    if (MultiprogIoGroupFound.FoundUpdateNeeded == returnCode)
                    {
                        ioGroup = ioGroupsManager_.UpdateIoGroup(finalIoGroupName, ioGroupData,
                            ProConOsDataFactory.GetEipServerData(serverInstance),
                            deviceNode.Io.Task, -1, description);
                        updatedIoGroup = false;
                    }
                    else // Create the IO group in the task
                    {
                        ioGroup = ioGroupsManager_.CreateIoGroup(finalIoGroupName, ioGroupData,
                            ProConOsDataFactory.GetEipServerData(serverInstance),
                            deviceNode.Io.Task, -1, description);
                    }

                    startAddress = ioGroup.StartAddress;
                    length = ioGroup.Length;
                }

                // Example with start 0 and length 256: "E/IP Output Instance #102, Qty: 256 Bytes,
                // Address Range: %QB0-%QB255".
                StringBuilder variableTableName = new StringBuilder();
                variableTableName.Append("E/IP ");
                variableTableName.Append(ioGroupName);
                variableTableName.Append(" Instance #");
                variableTableName.Append(serverInstance);
                variableTableName.Append(", Qty: ");
                variableTableName.Append(ioByteSize);
                variableTableName.Append(" Bytes, Address Range: %");
                variableTableName.Append(ioPrefix);
                variableTableName.Append("B");
                variableTableName.Append(startAddress);
                variableTableName.Append("-%");
                variableTableName.Append(ioPrefix);
                variableTableName.Append("B");
                // The end address is inclusive: start plus length minus 1.
                variableTableName.Append(startAddress + length - 1);

                if (updatedIoGroup)
                {
                    varGroupsManager_.Create(variableTableName.ToString());
                }

                AddCreatedDeviceGroup(variableTableName.ToString());
                AddCreatedIoGroup(finalIoGroupName);
            }
        }

        /// <summary>
        /// Create Controller Modbus Groups
        /// </summary>
        /// <param name="deviceNode">device node object</param>
        private void CreateControllerModbusGroups(DeviceNode deviceNode)
        {
            AdeIoGroupAccessType groupAccessType = AdeIoGroupAccessType.adeIgatInput;
            string finalIoGroupName = "";
            int checkInputSize = 0,
                checkOutputSize = 0,
                quantity = 0;
            int writeStart = 1,
                startingAddress,
                functionCode = 0,
                numBitsToWrite = 1;
            string description;
            string ioGroupName = "",
                   ioPrefix = "",
                   functionCodes = "",
                   closingBit = "",
                   closingBitStatus = "";

            List<string> serverBlocks = new List<string>();
            foreach (ModbusServerBlock item in deviceNode.Io.ModbusServerBlocks)
            {
                serverBlocks.Add(item.Name);
                // A 2048-byte register block also gets a matching output group, "registersWrite",
                // which starts writing at 1025.
                if (item.Name.Equals("registers") &&
                    item.Size == 2048)
                {
                    serverBlocks.Add("registersWrite");
                }
            }

            MultiprogIoTypeData ioGroupData;
            foreach (string serverBlock in serverBlocks)
            {
                // writeStart is reset on every pass, so only registersWrite uses 1025. The other
                // fields keep their values from the previous block unless the matching case sets
                // them. That includes any unknown block name, which hits default.
                writeStart = 1;
                switch (serverBlock)
                {
                    case "coils":
                        groupAccessType = AdeIoGroupAccessType.adeIgatInput;
                        checkInputSize = 16;
                        checkOutputSize = 0;

                        numBitsToWrite = 1;
                        functionCode = 128;

                        functionCodes = "05";

                        quantity = checkInputSize;

                        ioGroupName = "Coils";
                        ioPrefix = "IX";
                        closingBit = ".0";
                        closingBitStatus = ".7";
                        break;

                    case "registers":
                        groupAccessType = AdeIoGroupAccessType.adeIgatInput;
                        checkInputSize = 2048;
                        numBitsToWrite = 0;
                        functionCode = 1024;

                        functionCodes = "06,16";

                        quantity = checkInputSize;

                        ioGroupName = "Registers";
                        ioPrefix = "IB";
                        closingBit = "";
                        closingBitStatus = "";
                        break;

                    case "registersWrite":
                        groupAccessType = AdeIoGroupAccessType.adeIgatOutput;
                        checkOutputSize = 2048;
                        numBitsToWrite = 0;
                        functionCode = 1024;
                        writeStart = 1025;

                        functionCodes = "03";

                        quantity = checkOutputSize;

                        ioGroupName = "Registers";
                        ioPrefix = "QB";
                        closingBit = "";
                        closingBitStatus = "";
                        break;

                    case "inputs":
                        groupAccessType = AdeIoGroupAccessType.adeIgatOutput;
                        checkInputSize = 0;
                        checkOutputSize = 16;
                        numBitsToWrite = 3;
                        functionCode = 128;

                        functionCodes = "02";

                        quantity = checkOutputSize;

                        ioGroupName = "Inputs";
                        ioPrefix = "QX";
                        closingBit = ".0";
                        closingBitStatus = ".7";
                        break;

                    case "inputRegisters":
                        groupAccessType = AdeIoGroupAccessType.adeIgatOutput;
                        checkInputSize = 0;

                        checkOutputSize = 2048;
                        numBitsToWrite = 2;
                        functionCode = 1024;

                        functionCodes = "04";

                        quantity = checkOutputSize;

                        ioGroupName = "Input Registers";
                        ioPrefix = "QB";
                        closingBit = "";
                        closingBitStatus = "";
                        break;

                    default:
                        break;
                }

                finalIoGroupName = IoGroupNameBuilder.ModbusIoGroupName(serverBlock);
                ioGroupData = MultiprogIoTypeData.CreateIoGroupData(groupAccessType,
                    new PartIoSizes(checkInputSize, checkOutputSize));

                description = IoGroupNameBuilder.BuildNetworkDescription(deviceNode.DefaultName,
                    groupAccessType);

                startingAddress = 0;
                var length = 0;
                bool updatedIoGroup = false;

                int returnCode = ioGroupsManager_.FindIoGroup(finalIoGroupName, description,
                    quantity, deviceNode.Io.Task);

                // Match exists
                if (MultiprogIoGroupFound.Found == returnCode)
                {
                    startingAddress = ioGroupsManager_.GetStartAddress(finalIoGroupName);
                    length = ioGroupsManager_.GetLength(finalIoGroupName);
                }
                // Update
                else if (MultiprogIoGroupFound.FoundUpdateNeeded == returnCode)
                {
                    var ioGroup = ioGroupsManager_.UpdateIoGroup(finalIoGroupName, ioGroupData,
                        ProConOsDataFactory.GetModbusServerData(numBitsToWrite, writeStart,
                        functionCode), deviceNode.Io.Task, -1, description);

                    startingAddress = ioGroup.StartAddress;
                    length = ioGroup.Length;
                }
                else
                {
                    // As with E/IP, a variable table is created only for a group that did not
                    // exist under this name. Update and name-only paths reuse the existing table.
                    updatedIoGroup = true;

                    //delete the improper IOgroup if it already exists
                    if (MultiprogIoGroupFound.FoundNameOnly == returnCode)
                    {
                        ioGroupsManager_.RemoveIoGroup(finalIoGroupName);
                        updatedIoGroup = false;
                    }

                    var ioGroup = ioGroupsManager_.CreateIoGroup(finalIoGroupName, ioGroupData,
                        ProConOsDataFactory.GetModbusServerData(numBitsToWrite, writeStart,
                        functionCode), deviceNode.Io.Task, -1, description);

                    startingAddress = ioGroup.StartAddress;
                    length = ioGroup.Length;
                }

                // Qty shows functionCode (128 or 1024), not quantity. Example for coils starting
                // at 0 with length 16: "Modbus FC#05 Qty: 128 Coils, Address Range: %IX0.0 -
                // %IX15.7".
                StringBuilder variableTableName = new StringBuilder();
                variableTableName.Append("Modbus FC#");
                variableTableName.Append(functionCodes);
                variableTableName.Append(" Qty: ");
                variableTableName.Append(functionCode);
                variableTableName.Append(" ");
                variableTableName.Append(ioGroupName);
                variableTableName.Append(", Address Range: %");
                variableTableName.Append(ioPrefix);
                variableTableName.Append(startingAddress);
                variableTableName.Append(closingBit);
                variableTableName.Append(" - %");
                variableTableName.Append(ioPrefix);
                variableTableName.Append(startingAddress + length - 1);
                variableTableName.Append(closingBitStatus);

                if (updatedIoGroup)
                {
                    varGroupsManager_.Create(variableTableName.ToString());
                }

                AddCreatedDeviceGroup(variableTableName.ToString());
                AddCreatedIoGroup(finalIoGroupName);
            }
        }

        /// <summary>
        /// Removes IO groups no longer configured on the node list
        /// </summary>
        private void RemoveUnneededIoGroups()
        {
            List<string> configuredGroupNameList = new List<string>();
            List<string> unconfiguredGroupNameList = new List<string>();

            bool deleteEntry = false;

            configuredGroupNameList = ioGroupsManager_.GetConfiguredList();

            //if they are the same lists then no reason to delete anything
            if (createdIOGroupsList_.Count != configuredGroupNameList.Count)
            {
                foreach (string driverList in configuredGroupNameList)
                {
                    foreach (string deviceList in createdIOGroupsList_)
                    {
                        // IO group names must match exactly, ignoring case. Any configured group
                        // not touched during this pass is collected and removed below.
                        if (driverList.ToLower().Equals(deviceList.ToLower()))
                        {
                            deleteEntry = true;
                            break;
                        }
                    }

                    if (!deleteEntry)
                    {
                        unconfiguredGroupNameList.Add(driverList.ToString());
                    }

                    deleteEntry = false;
                }
            }

            foreach (string item in unconfiguredGroupNameList)
            {
                ioGroupsManager_.RemoveIoGroup(item);
            }

            createdIOGroupsList_.Clear();
        }

        /// <summary>
        /// This method must be called after all variables are created, it removes
        /// The variables for any unconfigured device in the node list.
        /// </summary>
        private void RemoveUnneededVariables(List<string> removedStatusVariables)
        {
            // IO groups are pruned first, then variable groups, then status variables. Run only
            // after every device has been processed, because anything not recorded in the tracking
            // lists is deleted.
            RemoveUnneededIoGroups();

            List<string> configuredGroupNameList = new List<string>();
            List<string> unconfiguredGroupNameList = new List<string>();

            bool deleteEntry = false;

            configuredGroupNameList = varGroupsManager_.GetConfiguredList();

            //if they are the same lists then no reason to delete anything
            if (createdGroupsDeviceList_.Count != configuredGroupNameList.Count)
            {
                foreach (string driverList in configuredGroupNameList)
                {
                    foreach (string deviceList in createdGroupsDeviceList_)
                    {
                        // Matching uses Contains on lowered names. The tracked names come from
                        // BuildDeviceGroupName, such as "<dev> 'iX' ". Each one is a prefix of the
                        // longer group name built by BuildNetworkVariableGroupName or
                        // BuildStatusVariableGroupName, so the longer groups are kept.
                        if (driverList.ToLower().Contains(deviceList.ToLower()))
                        {
                            deleteEntry = true;
                            break;
                        }
                    }

                    if (!deleteEntry)
                    {
                        unconfiguredGroupNameList.Add(driverList.ToString());
                    }

                    deleteEntry = false;
                }
            }

            foreach (string item in unconfiguredGroupNameList)
            {
                RemoveGroupInVariableTable(item);
            }

            // Status variables still listed were not claimed by any device and are deleted. The
            // list is then cleared for the next pass.
            RemoveVariables(removedStatusVariables);
            removedStatusVariables.Clear();
            createdGroupsDeviceList_.Clear();
        }

        /// <summary>
        /// Removes a variable table group
        /// </summary>
        /// <param name="groupName">Variable Group Name</param>
        private void RemoveGroupInVariableTable(string groupName)
        {
            Project project = (Project)application_.ActiveProject;
            Configuration configuration = (Configuration)project.Hardware.Configurations.Item(currentResource_.ConfigurationName);
            Resource resource = (Resource)configuration.Resources.Item(currentResource_.ResourceName);
            VariableGroup groupToDelete = (VariableGroup)resource.Variables.Groups.Item(groupName);
            groupToDelete.Delete();
        }

        /// <summary>
        /// Removes the given status variables from the current resource
        /// </summary>
        /// <param name="removedStatusVariables">names of the variables to remove</param>
        private void RemoveVariables(List<string> removedStatusVariables)
        {
            // Any error while deleting status variables is ignored.
            try
            {
                Project project = (Project)application_.ActiveProject;
                Configuration configuration = (Configuration)project.Hardware.Configurations.Item(currentResource_.ConfigurationName);
                Resource resource = (Resource)configuration.Resources.Item(currentResource_.ResourceName);

                foreach (Variable item in resource.Variables)
                {
                    if (removedStatusVariables.Contains(item.Name))
                    {
                        item.Delete();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks if an application's io config is available for viewing.  Is used to check
        /// if device selections are 100% complete.
        /// </summary>
        /// <returns></returns>
        public bool IsIoConfigAccessible()
        {
            bool retVal = false;

            try
            {
                if (ioGroupsManager_.GetReference(currentResource_.ConfigurationName,
                                                  currentResource_.ResourceName))
                {
                    retVal = true;
                }
            }
            catch
            {
            }
            finally
            {
                // Release runs even when GetReference failed or threw. Errors only make this
                // return false.
                ioGroupsManager_.ReleaseReference();
            }
            return retVal;
        }

        /// <summary>
        /// Gets the list of groups on a current resource
        /// </summary>
        /// <returns></returns>
        public List<string> GetGroupList()
        {
            // The GetReference result is not checked; the list comes from whatever state the
            // manager is in.
            ioGroupsManager_.GetReference(currentResource_.ConfigurationName,
                                          currentResource_.ResourceName);

            List<string> groupList = ioGroupsManager_.GetList();
            ioGroupsManager_.ReleaseReference();

            return groupList;
        }

        /// <summary>
        /// Gets the list of vars on a current resource
        /// </summary>
        /// <returns></returns>
        public List<string> GetVariablesList()
        {
            variablesManager_.GetReference(currentResource_.ConfigurationName,
                                           currentResource_.ResourceName);
            List<string> varList = variablesManager_.GetList();
            variablesManager_.ReleaseReference();

            return varList;
        }

        /// <summary>
        /// Obtains a list of configurations and resources in a project        
        /// </summary>
        public void GetHardwareLists()
        {
            currentConfigurationList_ = new List<MultiprogConfiguration>();
            currentResourceList_ = new List<MultiprogResource>();

            Configuration currentConfig;
            Resource currentResource;

            // The lists are rebuilt from scratch on every call. Resources keep their configuration
            // name so they can be mapped back to it.
            foreach (Configuration item in (application_.ActiveProject as Project).Hardware.Configurations)
            {
                currentConfig = item as Configuration;
                currentConfigurationList_.Add(new MultiprogConfiguration(currentConfig.Name));

                //get resouces in a configuration
                foreach (Resource resourceItem in currentConfig.Resources)
                {
                    currentResource = resourceItem as Resource;
                    currentResourceList_.Add(new MultiprogResource(currentResource.Name, currentConfig.Name));
                }
            }
        }

        /// <summary>
        /// Gets the current configurations list
        /// </summary>
        internal List<MultiprogConfiguration> ConfigurationList
        {
            get
            {
                return currentConfigurationList_;
            }
        }

        /// <summary>
        /// Gets the current resource list
        /// </summary>
        internal List<MultiprogResource> ResourceList
        {
            get
            {
                return currentResourceList_;
            }
        }

        /// <summary>
        /// Gets a configuration based on its name
        /// </summary>
        /// <param name="configurationName"></param>
        /// <returns></returns>
        internal MultiprogConfiguration GetConfiguration(String configurationName)
        {
            for (int i = 0; i < currentConfigurationList_.Count; ++i)
            {
                if (currentConfigurationList_[i].ConfigurationName.Equals(configurationName))
                {
                    return currentConfigurationList_[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a resource based on its name
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        internal MultiprogResource GetResource(String resourceName)
        {
            for (int i = 0; i < currentResourceList_.Count; ++i)
            {
                // Lookup is by resource name only and compares case-sensitively. Two
                // configurations with a resource of the same name resolve to the first one in the
                // list.
                if (currentResourceList_[i].ResourceName.Equals(resourceName))
                {
                    return currentResourceList_[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Sets a current configuration based on its string name        
        /// </summary>
        /// <param name="configurationName"></param>
        public void SetConfiguration(string configurationName)
        {
            currentConfiguration_ = GetConfiguration(configurationName);
        }

        /// <summary>
        /// Sets the current resource to the first resource of the first configuration
        /// </summary>        
        public void SetResource()
        {
            // COM collections here are 1-based, so Item(1) is the first configuration and its
            // first resource. If the name is not in currentResourceList_, currentResource_ is null
            // and the next line throws.
            string resourceName = (((application_.ActiveProject as Project).Hardware.Configurations.Item(1) as Configuration)
            .Resources.Item(1) as Resource).Name;

            currentResource_ = GetResource(resourceName);
            SetConfiguration(currentResource_.ConfigurationName);

            currentResourceSettingsPath_ = BuildResourceSettingsFilePath();
        }

        /// <summary>
        /// Gets the working directory location of Multiprog
        /// This is not the base project path.
        /// </summary>
        public string IdePath
        {
            get
            {
                return application_.Path;
            }
        }

        /// <summary>
        /// Gets the base directory path for the curret resource inside of a project directory        
        /// </summary>
        public string CurrentResourcePath
        {
            get
            {
                return BuildResourceDirectoryPath();
            }
        }

        /// <summary>
        /// Builds a range of addresses to search Multiprog Database for based on the passed IoGroup
        /// and type (input /output)
        /// </summary>
        /// <param name="ioGroupName">multiprog iogroup name</param>
        /// <param name="groupAccessType">ade io access type, motion works 2;
        /// iec multiprog is input/output</param>
        /// <param name="length">length of the address range</param>
        /// <returns></returns>
        private string BuildAddressRange(string ioGroupName, AdeIoGroupAccessType groupAccessType, int length)
        {
            string description = "";
            string beginRangeType = "";
            int startAddress = -1;
            int endAddress = -1;

            startAddress = ioGroupsManager_.GetStartAddress(ioGroupName);

            if (AdeIoGroupAccessType.adeIgatInput == groupAccessType)
            {
                beginRangeType = "%IB";

            }
            else
            {
                beginRangeType = "%QB";
            }

            // The end is inclusive. For example, start 10 and length 6 give "%IB10 - %IB15".
            endAddress = (startAddress + length) - 1;
            description = " Address Range: " + beginRangeType + startAddress.ToString() + " - " +
                          beginRangeType + endAddress.ToString();

            return description;
        }

        /// <summary>
        /// Builds a memory identifier location for a variable based on its starting address
        /// </summary>
        /// <param name="variable">multiprog variable </param>
        /// <param name="startingAddress">starting address of variable</param>
        /// <returns></returns>
        private string BuildIoAddress(MultiprogVariable variable, string startingAddress)
        {
            string address = "";
            string inputType = variable.IoGroups.Equals("adeIgatInput") ? "%I" : "%Q";
            // Convert.ToInt16 limits the starting address to 32767. Example: ByteOffSet 2, start
            // "10", DataAddressType "X" and BitOffSet 3 give "%IX12.3"; a non-BOOL variable gives
            // "%IX12".
            int tmpAddress = variable.ByteOffSet + Convert.ToInt16(startingAddress);
            if (variable.VariableType.Equals("BOOL"))
            {
                address = inputType + variable.DataAddressType + tmpAddress.ToString() + "." + variable.BitOffSet;
            }
            else
            {
                address = inputType + variable.DataAddressType + tmpAddress.ToString();
            }
            return address;
        }

        /// <summary>
        /// Based off all other parameters sets returns path of current project if valid
        /// </summary>
        /// <returns></returns>
        private string BuildResourceSettingsFilePath()
        {
            // Gives "<resource dir>\<resource>.set". It returns null if the current resource is
            // unset.
            try
            {
                return BuildResourceDirectoryPath() + @"\" + currentResource_.ResourceName + ".set";
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the directory associated to the configuration and resource as specified in the
        /// current Multiprog project, will return null if the properties are invalid.
        /// </summary>
        /// <returns>a directory path, or null if not valid.</returns>
        private string BuildResourceDirectoryPath()
        {
            string path;
            try
            {
                // The layout is "<project>\C\<configuration>\R\<resource>". A null current
                // resource throws inside the try, and the method returns null.
                path = projectPath_ + @"\C\" + currentResource_.ConfigurationName + @"\R\" + currentResource_.ResourceName;
            }
            catch
            {
                path = null;
            }
            return path;
        }

        /// <summary>
        /// Builds device name for a variable table
        /// </summary>
        /// <param name="deviceNode">ADE.device network model</param>
        /// <returns></returns>
        private string BuildDeviceVariableGroupName(DeviceNode deviceNode)
        {
            StringBuilder variableGroup = new StringBuilder();

            variableGroup.Append(@"<");
            variableGroup.Append(deviceNode.NodePart.Name);
            variableGroup.Append(@">");
            variableGroup.Append(@" - ");
            variableGroup.Append(deviceNode.NodePart.DeviceType);
            variableGroup.Append(" - ");
            variableGroup.Append(ProConOsDataFactory.GetDeviceId(deviceNode));
            // The part name, device type and device id are combined with a fixed message into one
            // table name per device.
            variableGroup.Append(AutomationInfoStrings.ModifyVariableNamesMessage);

            return variableGroup.ToString();
        }

        /// <summary>
        /// Variable name used during named variable creation
        /// </summary>
        /// <param name="variableName">variable name</param>
        /// <returns></returns>
        private string BuildDeviceVariableName(string variableName, string uniqueIdentifier)
        {
            if (variableName == null)
            {
                return "";
            }

            // Everything up to and including the last "~" is replaced by the unique identifier.
            // For example, "abc~Run" with "D3_" becomes "D3_Run". Names with no "~" pass through
            // unchanged.
            if (variableName.Contains("~"))
            {
                int index = variableName.LastIndexOf("~");
                variableName = variableName.Remove(0, index+1);
                variableName = uniqueIdentifier + variableName;
            }
            return variableName;
        }

        /// <summary>
        /// This is specifically a toggle for bytecounts for coils.  This is always
        /// a fun time because the number of coils doesn't always correlate to byte size
        /// Only this function and the differnt size calculate and 
        /// MultiProgIoGroupManager must agree on this logic.
        /// </summary>
        /// <param name="bitCount">number of coils, rounded up to an even byte count</param>
        private int CalculateSizeForCoils(int bitCount)
        {
            // Returns an even byte count for a number of coils. bitCount / 8 is integer division,
            // so the Ceiling call gets a whole number. Then the code pads: 10 coils gives 1 byte,
            // plus 1 makes 2; 20 coils gives 2 bytes, plus 2 makes 4; 16 coils stays at 2; 8 coils
            // gives 1, plus 1 makes 2; 0 coils gives 0.
            float remainder = 0;
            float temporary = 0;

            if (0 != bitCount)
            {
                remainder = bitCount % 8;
                temporary = (float)Math.Ceiling((float)(bitCount / 8));

                if (0 != remainder)
                {
                    if (0 == temporary % 2)
                    {
                        temporary = temporary + 2;
                    }
                    else
                    {
                        temporary = temporary + 1; ;
                    }
                }
                else if (0 != temporary % 2)
                {
                    temporary = temporary + 1;
                }
            }
            return Convert.ToInt16(temporary);
        }

        /// <summary>
        /// builds network variable group name
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="groupName"></param>
        /// <param name="addressRange"></param>
        /// <returns></returns>
        private string BuildNetworkVariableGroupName(string nodeName, string groupName, string addressRange)
        {
            return ("<" + nodeName + "> '" + groupName + "' " +
                    addressRange + " " + AutomationInfoStrings.NoVariableGroupModificationsMessages);
        }

        /// <summary>
        /// builds status variable group name
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        private string BuildStatusVariableGroupName(string nodeName, string groupName)
        {
            return ("<" + nodeName + "> '" + groupName + "' Status " + AutomationInfoStrings.NoVariableGroupModificationsMessages);
        }

        /// <summary>
        /// Build the device group name used inside of variables
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="groupName"></param>
        /// <param name="statusOnly"></param>
        /// <returns></returns>
        private string BuildDeviceGroupName(string nodeName, string groupName, bool statusOnly)
        {
            if (statusOnly)
            {
                return ("<" + nodeName + "> '" + groupName + "' Status ");
            }
            else
            {
                return ("<" + nodeName + "> '" + groupName + "' ");
            }
        }
    }
}
