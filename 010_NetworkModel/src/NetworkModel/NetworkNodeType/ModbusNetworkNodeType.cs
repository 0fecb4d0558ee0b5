using System;

using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class ModbusNetworkNodeType : NetworkNodeType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusNetworkNodeType"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="networkType">Name of the network type.</param>
        /// <param name="networkNumber">The network number.</param>
        public ModbusNetworkNodeType(DeviceNode node, string networkType, int networkNumber)
            : base(node, networkType, networkNumber)
        {
        }

        /// <summary>
        /// Gets the min firmware version.
        /// </summary>
        /// <returns></returns>
        public override string GetMinFirmwareVersion()
        {
            ProductVersion firmware = ProductVersionFactory.GetProductVersion(base.GetMinFirmwareVersion());
            if (!node_.Io.ModbusRetainInputs)
            {
                ProductVersion ver = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.RetainModbusInputs);
                if (ver.CompareTo(firmware) > 0)
                {
                    firmware = ver;
                }
            }                
            return firmware.ToString();
        }

        /// <summary>
        /// Gets the unsupported node.
        /// </summary>
        /// <param name="actualVersion">The actual version.</param>
        /// <returns></returns>
        public override UnsupportedDeviceNode GetUnsupportedNode(ProductVersion actualVersion)
        {
            UnsupportedDeviceNode node = base.GetUnsupportedNode(actualVersion);
            
            if (!node_.Io.ModbusRetainInputs)
            {
                ProductVersion ver = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.RetainModbusInputs);
                if (actualVersion.CompareTo(ver) < 0)
                {
                    if (node == null)
                    {
                        node = new UnsupportedDeviceNode(node_, ver);
                    }

                    node.AddAdditionalReason(ver, ReasonsNotSupported.RetainInputs);
                }
            }

            return node;
        }

        #region IEquatable<NetworkNodeType> Members
        /// <summary>
        /// Equalses the specified obj.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (!(obj is ModbusNetworkNodeType))
            {
                return false;
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
