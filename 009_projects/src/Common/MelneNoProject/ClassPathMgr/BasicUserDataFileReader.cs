using System;
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;
using System.Net;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Reads controller settings from the loaded userdata document. The scalar readers fall back to
    /// a default when a node is missing or malformed. ReadUserUnitData has no such fallback and
    /// lets parse errors escape.
    /// </summary>
    public class BasicUserDataFileReader : UserDataFileReader
    {
        public BasicUserDataFileReader(string fileName) : base(fileName)
        {
            // Tags this reader with the oldest supported firmware version.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
        }

        /// <summary>
        /// Reads machineName from userdata.xml.
        /// </summary>
        /// <returns></returns>
        public override string ReadMachineName()
        {
            string machineName = "User Chosen Machine Name";
            XmlNode machineNameNode;
            try
            {
                // A missing node makes SelectSingleNode return null, so InnerText throws. The
                // catch then keeps the default name.
                machineNameNode = xmlDocument_.SelectSingleNode("controllerConfig/machineName");
                machineName = machineNameNode.InnerText;
            }
            catch
            {
            }
            return machineName;
        }

        /// <summary>
        /// Reads the lastIoDeviceId from userdata.xml.
        /// </summary>
        /// <returns></returns>
        public override ushort ReadIoDeviceId()
        {
            XmlNode nodeIdNode;
            try
            {
                nodeIdNode = xmlDocument_.SelectSingleNode("controllerConfig/lastIoDeviceId");
                if (nodeIdNode != null)
                {
                    // Empty, non-numeric or out-of-range text (for example "70000", above 65535)
                    // throws here and ends in the catch, so the result is 0. A missing node also
                    // gives 0.
                    return Convert.ToUInt16(nodeIdNode.InnerText);
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Reads the IpAddress from userdata.xml.
        /// </summary>
        /// <returns></returns>
        protected override IPAddress ReadIpAddress()
        {
            IPAddress result;
            string address = "";
            XmlNode ipAddressNode;
            try
            {
                ipAddressNode = xmlDocument_.SelectSingleNode("controllerConfig/ipAddress");
                address = ipAddressNode.InnerText;
                // Text that IPAddressParser rejects gets the fixed default address. A missing node
                // reaches the catch and gets the same default.
                if (!IPAddressParser.TryParse(address, out result))
                {
                    result = IPAddress.Parse("192.168.1.101");
                }
            }
            catch
            {
                result = IPAddress.Parse("192.168.1.101");
            }
            return result;
        }

        /// <summary>
        /// Reads the subnet mask from userdata.xml.
        /// </summary>
        /// <returns></returns>
        protected override IPAddress ReadSubnetMask()
        {
            IPAddress result;
            XmlNode subnetNode;
            string actualMask;
            
            try
            {
                subnetNode = xmlDocument_.SelectSingleNode("controllerConfig/subnetMask");
                actualMask = subnetNode.InnerText;
                if (!IPAddressParser.TryParse(actualMask, out result))
                {
                    result = IPAddress.Parse("255.255.255.0");
                }
            }
            catch
            {
                result = IPAddress.Parse("255.255.255.0");
            }
            return result;
        }

        /// <summary>
        /// Reads the gateway from userdata.xml.
        /// </summary>
        /// <returns></returns>
        protected override IPAddress ReadGateway()
        {
            IPAddress result;
            XmlNode gatewayNode;
            string gateway;
            
            try
            {
                gatewayNode = xmlDocument_.SelectSingleNode("controllerConfig/gateway");
                gateway = gatewayNode.InnerText;
                if (!IPAddressParser.TryParse(gateway, out result))
                {
                    result = IPAddress.Parse("192.168.1.253");
                }
            }
            catch
            {
                result = IPAddress.Parse("192.168.1.253");
            }
            return result;
        }

        /// <summary>
        /// Reads the tcp info from the file.
        /// </summary>
        /// <returns></returns>
        public override TcpIpSettings ReadIpSettings()
        {
            // Each part falls back on its own, so a bad subnet mask does not discard a valid
            // address or gateway.
            return new TcpIpSettings(ReadIpAddress(), ReadSubnetMask(), ReadGateway());
        }

        /// <summary>
        /// Reads the user unit data stored in the file.
        /// </summary>
        /// <returns></returns>
        public override Dictionary<int, AxisUserUnitData> ReadUserUnitData()
        {
            XmlNodeList driveConversions;
            // The descendant axis matches driveConversion anywhere in the document. If there is no
            // driveConversion element, the result is an empty dictionary.
            driveConversions = xmlDocument_.SelectNodes("descendant::driveConversion/axis");
            Dictionary<int, AxisUserUnitData> result = new Dictionary<int, AxisUserUnitData>(driveConversions.Count);
            AxisUserUnitData tempData;
            foreach (XmlNode conversion in driveConversions)
            {
                tempData = new AxisUserUnitData(GetAxisNumber(conversion), GetFeedConstant(conversion), GetUserUnits(conversion), GetMachineCycle(conversion),
                    GetInputRatio(conversion), GetOutputRatio(conversion), GetLoadType(conversion));
                // A duplicate axis number makes Add throw. A missing child element or non-numeric
                // text throws from the getters. Neither case is caught here.
                result.Add(tempData.AxisNumber, tempData);
            }
            return result;
        }

        /// <summary>
        /// Reads in the axis number.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private int GetAxisNumber(XmlNode node)
        {
            return Convert.ToInt32(node.SelectSingleNode("axisNumber").InnerText);
        }

        /// <summary>
        /// Reads in the feed constant.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private double GetFeedConstant(XmlNode node)
        {
            // Invariant culture matches the writer, so "2.5" parses the same whatever the
            // machine's culture is.
            return Convert.ToDouble(node.SelectSingleNode("feedConstant").InnerText, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads in the user units.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private int GetUserUnits(XmlNode node)
        {
            return Convert.ToInt32(node.SelectSingleNode("userUnits").InnerText);
        }

        /// <summary>
        /// Reads in the machine cycle.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private int GetMachineCycle(XmlNode node)
        {
            return Convert.ToInt32(node.SelectSingleNode("machineCycle").InnerText);
        }

        /// <summary>
        /// Reads in the input ratio.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private int GetInputRatio(XmlNode node)
        {
            return Convert.ToInt32(node.SelectSingleNode("inputRatio").InnerText);
        }

        /// <summary>
        /// Reads in the output ratio.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private int GetOutputRatio(XmlNode node)
        {
            return Convert.ToInt32(node.SelectSingleNode("outputRatio").InnerText);
        }

        /// <summary>
        /// Reads in the load type.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private int GetLoadType(XmlNode node)
        {
            return Convert.ToInt32(node.SelectSingleNode("loadType").InnerText);
        }

        /// <summary>
        /// Reads in the ide version written to the file.
        /// </summary>
        /// <returns></returns>
        public override string ReadIdeVersion()
        {
            // A missing versions/ide node gives an empty string rather than null.
            XmlNode ideVer = xmlDocument_.SelectSingleNode("descendant::versions/ide");
            if (ideVer == null)
            {
                return "";
            }
            return ideVer.InnerText;
        }
    }
}
