/*
 * Reads the task XML file from a configuration directory and flattens it into one DeviceTask per
 * device element, walking each task element and its device children in document order. Each device
 * records its enclosing task's name and the text of every ioGroup child beneath it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;

namespace GalroDex
{
    /// <summary>
    /// Provides a utility for creating Device Tasks.
    /// </summary>
    public static class DeviceTaskFactory
    {
        /// <summary>
        /// Retrieves the list of device tasks comprising a config file.
        /// </summary>
        /// <param name="path">The configuration file.</param>
        /// <returns>The list of device tasks.</returns>
        public static List<IDeviceTask> GetDeviceTaskList(string path)
        {
            List<IDeviceTask> list = new List<IDeviceTask>();

            // get the task file
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader does not fetch external resources, such as DTDs, that
            // the file refers to.
            doc.XmlResolver = null;
            // The incoming path is a directory, and the fixed task file name is joined to it with
            // a backslash.
            path = path + "\\" + ConfigFilesConstants.TaskDataXml;
            if (!File.Exists(path))
            {
                throw new InvalidProjectException("Task File not found", path, ConfigFile.TaskData);
            }

            doc.Load(path);
            // The descendant axis finds task elements at any depth, not only direct children of
            // the root.
            XmlNodeList taskNodes = doc.SelectNodes("descendant::task");
            if (taskNodes != null)
            {
                foreach (XmlNode node in taskNodes)
                {
                    // A task with no name child, or a device missing deviceType, id, partNum or
                    // partName, gives a null node here and aborts the whole load with an
                    // exception.
                    string taskName = node.SelectSingleNode("name").InnerText;
                    XmlNodeList deviceList = node.SelectNodes("device");
                    foreach (XmlNode device in deviceList)
                    {
                        // Enum.Parse is case-sensitive and throws on text that names no enum
                        // member.
                        DeviceTypeWithTaskAssignment type = (DeviceTypeWithTaskAssignment)Enum.Parse(typeof(DeviceTypeWithTaskAssignment), device.SelectSingleNode("deviceType").InnerText);
                        int deviceId = Convert.ToInt32(device.SelectSingleNode("id").InnerText);
                        string partNumber = device.SelectSingleNode("partNum").InnerText;
                        string partName = device.SelectSingleNode("partName").InnerText;

                        XmlNodeList ioGroupsNode = device.SelectNodes("ioGroup");
                        List<string> ioGroupsList = new List<string>();
                        foreach (XmlNode e in ioGroupsNode)
                        {
                            ioGroupsList.Add(e.InnerText);
                        }

                        // An empty partName gets a generated label: partNum "A100" with id 7
                        // becomes "A100 - 7".
                        if (partName.Length == 0)
                        {
                            partName = partNumber + " - " + deviceId.ToString();
                        }

                        list.Add(new DeviceTask(deviceId, type, taskName, partNumber, partName, ioGroupsList));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// File type
        /// </summary>
        private enum IoType : int
        {
            /// <summary>
            /// Input - 1
            /// </summary>
            Input = 1,

            /// <summary>
            /// Output - 2
            /// </summary>
            Output = 2,

            /// <summary>
            /// Both - 3
            /// </summary>
            Both = 3
        }
    }
}
