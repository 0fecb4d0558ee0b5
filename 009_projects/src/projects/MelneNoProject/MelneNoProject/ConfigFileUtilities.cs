/*
 * Reads and updates controller configuration XML and builds axis file paths. The update methods
 * look for existing elements at any depth under a parent and overwrite their text, creating them
 * only when absent. Calling them again therefore replaces values rather than adding duplicates.
 * ReadControllerData gathers model and firmware strings into a ControllerData, and
 * AddModelsToController copies those values into a device node's instance parameters.
 */
using System;
using System.Text;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public static class ConfigFileUtilities
    {
        public static void AddVersion(XmlDocument doc, string parentNodeName, ProductVersion version)
        {
            XmlNode parentNode = doc.SelectSingleNode("descendant::" + parentNodeName);
            // If no element named parentNodeName exists anywhere in the document, nothing is
            // changed.
            if (parentNode != null)
            {
                // A version element at any depth below the parent is reused, not only a direct
                // child.
                XmlNode node = parentNode.SelectSingleNode("descendant::version");
                if (node == null)
                {
                    node = doc.CreateNode(XmlNodeType.Element, "version", "");
                    // The new element becomes the parent's first child. If the parent has no
                    // children, InsertBefore with a null reference node appends it instead.
                    parentNode.InsertBefore(node, parentNode.FirstChild);
                }
                node.InnerText = version.ToString();
            }
        }

        public static string GetAxisFileName(string axisName, string directory)
        {
            StringBuilder str = new StringBuilder();
            str.Append(directory);
            // directory must be non-empty, because Substring(Length - 1) throws on an empty
            // string. For example, C:\cfg with axis X gives C:\cfg\X followed by the DrivePnXml
            // suffix, and C:\cfg\ gets no second separator.
            if (!directory.Substring(directory.Length - 1).Equals(@"\"))
            {
                str.Append(@"\");
            }
            str.Append(axisName);
            str.Append(ConfigFilesConstants.DrivePnXml);
            return str.ToString();
        }

        public static void UpdateUserDataVersions(XmlDocument doc, ProductVersion minFirmwareVersion, ProductVersion actualFirmwareVersion, string ideVersion)
        {
            XmlNode top = doc.SelectSingleNode("controllerConfig");
            XmlNode node = doc.SelectSingleNode("descendant::versions");
            // top is needed only when no versions element exists. In that case the root must be
            // controllerConfig, or AppendChild fails on null.
            if (node == null)
            {
                node = top.AppendChild(doc.CreateNode(XmlNodeType.Element, "versions", ""));
            }
            XmlNode min_firmware = node.SelectSingleNode("descendant::minFirmware");
            if (min_firmware == null)
            {
                XmlNode elem = doc.CreateNode(XmlNodeType.Element, "minFirmware", "");
                elem.InnerText = minFirmwareVersion.ToString();
                node.AppendChild(elem);
            }
            else
            {
                min_firmware.InnerText = minFirmwareVersion.ToString();
            }
            // A null actual firmware version is written as an empty string, so any existing
            // actualFirmware text is cleared rather than kept.
            string actualVersionString = "";
            if (actualFirmwareVersion != null)
            {
                actualVersionString = actualFirmwareVersion.ToString();
            }
            XmlNode actualFirmware = node.SelectSingleNode("descendant::actualFirmware");
            if (actualFirmware == null)
            {
                XmlNode elem = doc.CreateNode(XmlNodeType.Element, "actualFirmware", "");
                elem.InnerText = actualVersionString;
                node.AppendChild(elem);
            }
            else
            {
                actualFirmware.InnerText = actualVersionString;
            }
            XmlNode ide = node.SelectSingleNode("descendant::ide");
            if (ide == null)
            {
                XmlNode elem = doc.CreateNode(XmlNodeType.Element, "ide", "");
                elem.InnerText = ideVersion;
                node.AppendChild(elem);
            }
            else
            {
                ide.InnerText = ideVersion;
            }
        }

        public static ControllerData ReadControllerData(XmlDocument doc)
        {
            // Each value starts empty, so a section missing from the document yields an empty
            // string in the result.
            string model = "";
            string hardwareProfileModel = "";
            string firmwareModel = "";
            string firmwareVersion = "";
            string servoNetModel = "";
            string cpuModel = "";
            XmlNode hardware_node = doc.SelectSingleNode("descendant::hardwareProfile");
            if (hardware_node != null)
            {
                // When hardwareProfile exists it must have a direct model child, or reading
                // InnerText throws; the same holds for the controller, firmware version, servoNet
                // and cpu lookups below.
                hardwareProfileModel = hardware_node.SelectSingleNode("model").InnerText;
                if (hardwareProfileModel != null)
                {
                    hardwareProfileModel = hardwareProfileModel.Trim();
                }
            }
            XmlNode controller_node = doc.SelectSingleNode("descendant::controller");
            if (controller_node != null)
            {
                model = controller_node.SelectSingleNode("model").InnerText;
                if (model != null)
                {
                    model = model.Trim();
                }
            }
            // firmware, cpu and cpu/servoNet are looked up only under the first controller
            // element, so without a controller all of them stay empty.
            XmlNode firmwareNode = controller_node == null ? null : controller_node.SelectSingleNode("firmware");
            if (firmwareNode != null)
            {
                firmwareVersion = firmwareNode.SelectSingleNode("version").InnerText;
                if (firmwareVersion != null)
                {
                    firmwareVersion = firmwareVersion.Trim();
                }
                firmwareModel = HardwareUtilities.GetControllerFirmwareModel(firmwareNode);
            }
            XmlNode servoNet_node = controller_node == null ? null : controller_node.SelectSingleNode("cpu/servoNet");
            if (servoNet_node != null)
            {
                servoNetModel = servoNet_node.SelectSingleNode("model").InnerText;
                if (servoNetModel != null)
                {
                    servoNetModel = servoNetModel.Trim();
                }
            }
            XmlNode cpu_node = controller_node == null ? null : controller_node.SelectSingleNode("cpu");
            if (cpu_node != null)
            {
                cpuModel = cpu_node.SelectSingleNode("model").InnerText;
                if (cpuModel != null)
                {
                    cpuModel = cpuModel.Trim();
                }
            }

            return new ControllerData(model, hardwareProfileModel, firmwareModel, firmwareVersion, servoNetModel, cpuModel);
        }

        public static void AddModelsToController(DeviceNode node, ControllerData data)
        {
            // Each value is stored in the instance parameter that node returns for the given
            // parameter number.
            node.GetInstanceParameter(ParameterNumbers.ControllerFirmwareVersion).SetValue(data.FirmwareVersion);
            node.GetInstanceParameter(ParameterNumbers.ControllerFirmwareModel).SetValue(data.FirmwareModel);
            node.GetInstanceParameter(ParameterNumbers.HardwareProfileModel).SetValue(data.HardwareProfileModel);
            node.GetInstanceParameter(ParameterNumbers.ServoNetModel).SetValue(data.ServoNetModel);
            node.GetInstanceParameter(ParameterNumbers.CPUModel).SetValue(data.CPUModel);
        }

        /// <summary>
        /// Gives callers the single IDE version at which the axis drive PN serialization changed,
        /// for comparing against a project's IDE version.
        /// </summary>
        public static string GetAxisDrivePnChangedVersion()
        {
            return VersionNumbers.Ide.AxisDrivePnSerializationChanged;
        }

    }
}
