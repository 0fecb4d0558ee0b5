/*
 * Reads controller settings from a userData XML document: the machine name, the last IO device id,
 * the IP address, subnet mask and gateway, per-axis user unit data, and the IDE version. Most
 * readers look under the controllerConfig root element. When an element is missing they return a
 * fallback: null, ushort.MaxValue, the oldest supported IDE version, or an empty dictionary.
 * ReadIpSettings gathers the three address readers into one TcpIpSettings object. ReadUserUnitData
 * asks HasSwappedInOut for the argument order of the gear ratios and relies on AddAxisToHash to
 * keep one entry per axis number.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using System.Globalization;

using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Basic reader for the userData.xml file
    /// </summary>
    public class BasicUserDataFileReader : UserDataFileReader
    {
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="fileName">The name and path of the file to read.</param>
        public BasicUserDataFileReader(string fileName)
            : base(fileName)
        {
            // Sets the inherited version_ to the product version for the oldest supported
            // firmware.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
        }
        /// <summary>
        /// Locates the root node for the data.
        /// </summary>
        /// <returns>The controller config xml node.</returns>
        protected XmlNode GetControllerConfigNode()
        {
            // A relative path evaluated on the XmlDocument matches only a root element named
            // controllerConfig. Any other root gives null, which every caller treats as "value not
            // present".
            return xmlDocument_.SelectSingleNode("controllerConfig");
        }

        /// <summary>
        /// Retrieves the machine name from the file.
        /// </summary>
        /// <returns>The machine name.</returns>
        public override string ReadMachineName()
        {
            // The value is trimmed and returned only if something remains. For example, "  Press1
            // " gives "Press1", while "   " or a missing element gives null.
            string machineName = null;
            XmlNode node = GetControllerConfigNode();
            if (node != null)
            {
                XmlNode machineNode = node.SelectSingleNode("machineName");
                if (machineNode != null)
                {
                    machineName = machineNode.InnerText;
                    if (machineName != null)
                    {
                        machineName = machineName.Trim();
                        if (machineName.Length > 0)
                        {
                            return machineName;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the last IO device id from the file.
        /// </summary>
        /// <returns>The IO device id.</returns>
        public override ushort ReadIoDeviceId()
        {
            XmlNode node = GetControllerConfigNode();
            if (node != null)
            {
                XmlNode lastIoDeviceIdNode = node.SelectSingleNode("lastIoDeviceId");
                if (lastIoDeviceIdNode != null)
                {
                    string lastId = lastIoDeviceIdNode.InnerText;
                    // Convert.ToUInt16 is not guarded here. Empty or non-numeric text throws
                    // FormatException, and negative values or values above 65535 throw
                    // OverflowException; both reach the caller.
                    return Convert.ToUInt16(lastId);
                }
            }
            // 65535 is the value returned when the root element or lastIoDeviceId is absent.
            return ushort.MaxValue;
        }

        /// <summary>
        /// Retrieves the IP settings from the file.
        /// </summary>
        /// <returns>The settings.</returns>
        public override TcpIpSettings ReadIpSettings()
        {
            TcpIpSettings settings = new TcpIpSettings();

            // Each reader queries controllerConfig again on its own. A missing element leaves only
            // that property null, while malformed text in any of the three makes this method
            // throw.
            settings.Address = ReadIpAddress();
            settings.SubnetMask = ReadSubnetMask();
            settings.DefaultGateway = ReadGateway();

            return settings;
        }

        /// <summary>
        /// Retrieves the IP address from the file.
        /// </summary>
        /// <returns>The address.</returns>
        protected override IPAddress ReadIpAddress()
        {
            XmlNode node = GetControllerConfigNode();
            if (node != null)
            {
                XmlNode ipAddressNode = node.SelectSingleNode("ipAddress");
                if (ipAddressNode != null)
                {
                    string ipAddress = ipAddressNode.InnerText;
                    if (ipAddress != null)
                    {
                        ipAddress = ipAddress.Trim();
                        if (ipAddress.Length > 0)
                        {
                            // Only missing or blank text leads to null. Non-blank text that is not
                            // a valid address makes IPAddress.Parse throw FormatException, which
                            // is not caught here.
                            return IPAddress.Parse(ipAddress);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the subnet mask from the file.
        /// </summary>
        /// <returns>The mask.</returns>
        protected override IPAddress ReadSubnetMask()
        {
            XmlNode node = GetControllerConfigNode();
            if (node != null)
            {
                XmlNode subnetMaskNode = node.SelectSingleNode("subnetMask");
                if (subnetMaskNode != null)
                {
                    string subnetMask = subnetMaskNode.InnerText;
                    if (subnetMask != null)
                    {
                        subnetMask = subnetMask.Trim();
                        if (subnetMask.Length > 0)
                        {
                            // Same rule as the address: blank or absent gives null, and malformed
                            // text throws.
                            return IPAddress.Parse(subnetMask);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the gateway from the file.
        /// </summary>
        /// <returns>The gatway.</returns>
        protected override IPAddress ReadGateway()
        {
            XmlNode node = GetControllerConfigNode();
            if (node != null)
            {
                XmlNode gatewayNode = node.SelectSingleNode("gateway");
                if (gatewayNode != null)
                {
                    string gateway = gatewayNode.InnerText;
                    if (gateway != null)
                    {
                        gateway = gateway.Trim();
                        if (gateway.Length > 0)
                        {
                            // Same rule as the address: blank or absent gives null, and malformed
                            // text throws.
                            return IPAddress.Parse(gateway);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves the user unit data from the hash.
        /// </summary>
        /// <returns>The data hash</returns>
        public override Dictionary<int, AxisUserUnitData> ReadUserUnitData()
        {
            Dictionary<int, AxisUserUnitData> hash = new Dictionary<int, AxisUserUnitData>();

            try
            {
                // Unlike the other readers, this searches the whole document and takes the first
                // driveConversion element. If there is none, the SelectNodes call below throws,
                // the empty catch swallows it, and an empty dictionary is returned.
                XmlNode driveConversionNode = xmlDocument_.SelectSingleNode("descendant::driveConversion");
                // The flag is the negation of HasSwappedInOut, so it is true when the
                // updatedGearRatio marker is absent. In that case the two ratios are passed to the
                // constructor in reversed order.
                bool swappedInOut = !HasSwappedInOut();

                XmlNodeList axisNodes = driveConversionNode.SelectNodes("axis");
                foreach (XmlNode axisNode in axisNodes)
                {
                    // Defaults apply when a child element is missing: 0 for the numbers, "0" for
                    // the load type and "1" for the units. An axis without axisNumber is therefore
                    // keyed under 0.
                    int number = 0;
                    double feedConstant = 0;
                    double inputRatio = 0;
                    double outputRatio = 0;
                    double positionScale = 0;
                    double cycle = 0;
                    string loadType = "0";
                    string units = "1";

                    XmlNode node = axisNode.SelectSingleNode("axisNumber");
                    if (node != null)
                    {
                        // A conversion error here or below stops the whole loop through the outer
                        // catch. Axes added before the bad one stay in the dictionary; that axis
                        // and all later ones are dropped.
                        number = Convert.ToInt32(node.InnerText);
                    }
                    node = axisNode.SelectSingleNode("feedConstant");
                    if (node != null)
                    {
                        // The invariant culture makes "0.5" parse with a dot as the decimal
                        // separator, whatever the machine's locale is.
                        feedConstant = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    node = axisNode.SelectSingleNode("inputRatio");
                    if (node != null)
                    {
                        inputRatio = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    node = axisNode.SelectSingleNode("outputRatio");
                    if (node != null)
                    {
                        outputRatio = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    node = axisNode.SelectSingleNode("positionScale");
                    if (node != null)
                    {
                        positionScale = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    node = axisNode.SelectSingleNode("machineCycle");
                    if (node != null)
                    {
                        cycle = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                    }

                    node = axisNode.SelectSingleNode("userUnits");
                    if (node != null)
                    {
                        units = node.InnerText;
                    }

                    node = axisNode.SelectSingleNode("loadType");
                    if (node != null)
                    {
                        loadType = node.InnerText;
                    }

                    if (swappedInOut)
                    {
                        // The marker is absent, so the output ratio goes first. For example,
                        // inputRatio 3 and outputRatio 2 reach the constructor as 2 and then 3.
                        AddAxisToHash(hash, number, new AxisUserUnitData(feedConstant, cycle, outputRatio, inputRatio, positionScale, units, loadType, number));
                    }
                    else
                    {
                        // The marker is present, so the ratios keep the order in which they were
                        // read from the file.
                        AddAxisToHash(hash, number, new AxisUserUnitData(feedConstant, cycle, inputRatio, outputRatio, positionScale, units, loadType, number));
                    }
                }
            }
            catch
            {
            }
            // The dictionary is empty if no driveConversion element exists or if the first axis
            // fails to convert.
            return hash;
        }

        /// <summary>
        /// Adds the user units object to the hash.
        /// </summary>
        /// <param name="hash">The data hash</param>
        /// <param name="axisNumber">The number.</param>
        /// <param name="data">The user units object.</param>
        protected bool AddAxisToHash(Dictionary<int, AxisUserUnitData> hash, int axisNumber, AxisUserUnitData data)
        {
            try
            {
                // Dictionary.Add throws ArgumentException on a duplicate key, and the catch turns
                // that into false. The first axis with a given number is kept and later ones are
                // dropped; ReadUserUnitData ignores the result.
                hash.Add(axisNumber, data);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the ide version from the file.
        /// </summary>
        /// <returns>The ide version string.</returns>
        public override string ReadIdeVersion()
        {
            // This fallback is returned when either the versions element or its ide child is
            // missing. Text that is found is returned without trimming.
            string version = VersionNumbers.Ide.OldestSupported;
            XmlNode versionNode = xmlDocument_.SelectSingleNode("descendant::versions");
            if (versionNode != null)
            {
                XmlNode ideVersionNode = versionNode.SelectSingleNode("ide");
                if (ideVersionNode != null)
                {
                    version = ideVersionNode.InnerText;
                }
            }
            return version;
        }

        /// <summary>
        /// Swaps the input/output values in the axis object.
        /// </summary>
        /// <param name="axis">The axis object.</param>
        protected void SwapInOut(AxisUserUnitData axis)
        {
            // Exchanges the two ratios in place on the passed object, so 3 and 2 become 2 and 3.
            double temp = axis.InputRatio;
            axis.InputRatio = axis.OutputRatio;
            axis.OutputRatio = temp;
        }

        /// <summary>
        /// Determines whether the input/output values are swapped.
        /// </summary>
        /// <returns>true is swapped.</returns>
        protected bool HasSwappedInOut()
        {
            try
            {
                // Only the presence of an updatedGearRatio element under a versions element
                // matters; its content is never read.
                XmlNode node = xmlDocument_.SelectSingleNode("descendant::versions/updatedGearRatio");
                return (node != null);
            }
            catch
            {
                // If the query throws, the marker is reported as present.
                return true;
            }
        }
    }
}
