using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.IdeUtil
{
    /// <summary>
    /// Generates Default Config Files
    /// </summary>
    public static class ConfigFileGenerator
    {
        
        #region taskdata.xml generation
        /// <summary>
        /// This generates a default taskdata.xml file using hardware.xml to generate
        /// the tasks.  This is used during project creation.
        /// </summary>
        public static void GenerateTaskFile(string taskName, string path)
        {
            // Create the doc that will be used
            System.Xml.XmlDocument doc = new XmlDocument();
            XmlNode tasks = doc.AppendChild(doc.CreateNode(XmlNodeType.Element, "tasks", ""));

            List<DeviceData> deviceList = DeviceDataFactory.ReadHardwareData(path);
            // if there are any tasks minus the background task which were 
            // inserted for NB.
            if (deviceList.Count > 0)
            {
                // Add a node for each task in Multiprog that is not the default task.
                XmlNode task = tasks.AppendChild(doc.CreateNode(XmlNodeType.Element, "task", ""));
                task.AppendChild(doc.CreateNode(XmlNodeType.Element, "name", "")).InnerText = taskName;

                foreach (DeviceData configDevice in deviceList)
                {

                    // Add a node for this device.
                    XmlNode configTask = task.AppendChild(doc.CreateNode(XmlNodeType.Element, "device", ""));
                    // Add type, id, pn, and name nodes
                    configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "deviceType", "")).InnerText = configDevice.DeviceType.ToString();
                    configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "id", "")).InnerText = configDevice.Id.ToString();
                    configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "partNum", "")).InnerText = configDevice.PartNum;
                    configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "partName", "")).InnerText = configDevice.PartName;
                    // Add IOGroups
                    foreach (string ioGroup in configDevice.IoGroupNames)
                    {
                        configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "ioGroup", "")).InnerText = ioGroup;
                    }
                }
            }
            SaveDocument(doc, path + "\\" + ConfigFilesConstants.TaskDataXml);
        }

        /// <summary>
        /// Generates a task data file with the proper number of background tasks.
        /// This is called after the number of backgrounds changes.  It changes the
        /// CPU task assignments and updates the organizers.
        /// </summary>
        /// <param name="deviceList">List of all TaskBearing Devices</param>
        /// <param name="resource">Controller resource holding the config files</param>
        public static void GenerateTaskFile(List<IDeviceTask> deviceList, IControllerResource resource)
        {
            System.Xml.XmlDocument doc = new XmlDocument();
            doc.Load(resource.ConfigFilesDirectory + "\\" + ConfigFilesConstants.TaskDataXml);
            XmlNode tasks = doc.SelectSingleNode("tasks");
            tasks.RemoveAll();

            // Generate the taskDataFile if there are any devices in it.
            if (deviceList.Count > 0)
            {

                // Create a sorted list of all tasks and their associated
                // devices so the tasks don't appear all over the place in the xml doc
                Dictionary<string, List<IDeviceTask>> deviceTasks = new Dictionary<string, List<IDeviceTask>>();

                foreach (IDeviceTask deviceTask in deviceList)
                {
                    // Create a list of devices for this task if one doesn't already exist.
                    if (!deviceTasks.ContainsKey(deviceTask.TaskName))
                    {
                        deviceTasks.Add(deviceTask.TaskName, new List<IDeviceTask>());
                    }
                    List<IDeviceTask> taskDeviceMembers = deviceTasks[deviceTask.TaskName];
                    // Add it to the list of task members
                    taskDeviceMembers.Add(deviceTask);
                }

                // Add a node for each task now that they are sorted.
                foreach (KeyValuePair<string, List<IDeviceTask>> taskNameDeviceTaskPair in deviceTasks)
                {
                    // Add a node for this task.
                    XmlNode task = tasks.AppendChild(doc.CreateNode(XmlNodeType.Element, "task", ""));
                    task.AppendChild(doc.CreateNode(XmlNodeType.Element, "name", "")).InnerText = taskNameDeviceTaskPair.Key;

                    foreach (IDeviceTask deviceTask in taskNameDeviceTaskPair.Value)
                    {
                        // Add a node for this device.
                        XmlNode configTask = task.AppendChild(doc.CreateNode(XmlNodeType.Element, "device", ""));
                        // Add type, id, pn, and name nodes
                        configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "deviceType", "")).InnerText = deviceTask.DeviceType.ToString();
                        configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "id", "")).InnerText = deviceTask.Id.ToString();
                        configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "partNum", "")).InnerText = deviceTask.PartNum;
                        configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "partName", "")).InnerText = deviceTask.PartName;

                        // Add IOGroups
                        IEnumerator<string> ioGroups = deviceTask.IoGroups;
                        while (ioGroups.MoveNext())
                        {
                            configTask.AppendChild(doc.CreateNode(XmlNodeType.Element, "ioGroup", "")).InnerText = ioGroups.Current;
                        }
                    }
                }
            }
            SaveDocument(doc, resource.ConfigFilesDirectory + "\\" + ConfigFilesConstants.TaskDataXml);
            Directory.CreateDirectory(resource.TempFilesDirectory);
            SaveDocument(doc, resource.TempFilesDirectory + "\\" + ConfigFilesConstants.TaskDataXml);
        }

        /// <summary>
        /// Generates a TaskDataXML file for the project creation wizard.
        /// </summary>
        /// <param name="path">Path For File Generation</param>
        public static void GenerateNewTaskFile(string path)
        {
            // Create the doc that will be used
            System.Xml.XmlDocument doc = new XmlDocument();
            XmlNode tasks = doc.AppendChild(doc.CreateNode(XmlNodeType.Element, "tasks", ""));

            // Save the document to the file.
            SaveDocument(doc, path + "\\" + ConfigFilesConstants.TaskDataXml);
        }

        #endregion

        #region userdata.xml
        public static void GenerateNewUserDataFile(string path)
        {
            System.Xml.XmlDocument doc = new XmlDocument();
            XmlNode controllerConfig = doc.AppendChild(doc.CreateNode(XmlNodeType.Element, "controllerConfig", ""));

            // Add machine name node
            controllerConfig.AppendChild(doc.CreateNode(XmlNodeType.Element, "machineName", "")).InnerText = "MyMachine";
            // Add ip address node
            controllerConfig.AppendChild(doc.CreateNode(XmlNodeType.Element, "ipAddress", "")).InnerText = "192.168.1.1";
            // Add subnet mask node
            controllerConfig.AppendChild(doc.CreateNode(XmlNodeType.Element, "subnetMask", "")).InnerText = "255.255.255.0";
            // Add gateway node
            controllerConfig.AppendChild(doc.CreateNode(XmlNodeType.Element, "gateway", "")).InnerText = "192.168.1.253";
            // Add io device id node
            controllerConfig.AppendChild(doc.CreateNode(XmlNodeType.Element, "ioDeviceId", "")).InnerText = "65534";
            // Add last io device id node
            controllerConfig.AppendChild(doc.CreateNode(XmlNodeType.Element, "lastIoDeviceId", "")).InnerText = "65535";

            // Add version information
            XmlNode versionNode = controllerConfig.AppendChild(doc.CreateNode(XmlNodeType.Element, "versions", ""));
            versionNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "minFirmware", "")).InnerText = VersionNumbers.Firmware.XmlVersionTagSupported;
            versionNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "actualFirmware", "")).InnerText = VersionNumbers.Firmware.XmlVersionTagSupported;
            versionNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "ide", "")).InnerText = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            versionNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "updatedGearRatio", "")).InnerText = VersionNumbers.Firmware.XmlVersionTagSupported;

            // Save the document to the file
            SaveDocument(doc, path + "\\" + ConfigFilesConstants.UserDataXml);
        }
        #endregion

        #region Static Helpers
        // Writes the XmlDocument to a file
        private static void SaveDocument(System.Xml.XmlDocument doc, string newFileName)
        {
            StreamWriter writer = new StreamWriter(newFileName, false, new UTF8Encoding(false));
            doc.Save(writer);
            writer.Close();
        }
        #endregion
    }
}
