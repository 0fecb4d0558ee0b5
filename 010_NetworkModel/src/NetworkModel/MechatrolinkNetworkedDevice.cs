using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This class represents a MechatrolinkDevice to the outside world
    /// </summary>
    ///<criteria type = "Theory" location="unit test" description="cref"><cref>MechatrolinkNetworkedDevice</cref></criteria>
    class MechatrolinkDevice : ModelDevice, IComparable
    {
        ///<summary>
        ///Constructs the new device
        ///</summary>
        ///<param name="path">The path to the file</param>
        ///<param name="name">The name of the device</param>
        ///<param name="delayedIo">If true, it will parse the device io in a seperate
        ///thread</param>
        public MechatrolinkDevice(String path, 
            String name, bool delayedIo)
            : base(path, name, delayedIo)
        {
        }

        ///<returns>
        ///The name of the device
        ///</returns>
        public string VendorDeviceName
        {
            get
            {
                return Name;
            }
        }
        /// <summary>
        /// A linear scan where the first part with a matching number wins. Returns null when no
        /// part matches.
        /// </summary>
        protected IPart GetPart(int partId) {
        foreach (IPart part in Parts) {
          if (part.PartNumber == partId) {
            return part;
          }
        }
        return null;
      }

        #region IComparable Members

        /// <summary>
        /// Compares the other device against this one, so the result is reversed and sorting puts
        /// devices in descending order of name, then logical network.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            if (!(obj is MechatrolinkDevice))
            {
                // Null or any non-MechatrolinkDevice throws ArgumentException.
                throw new ArgumentException();
            }
            MechatrolinkDevice deviceNode = (MechatrolinkDevice)obj;
            if (!deviceNode.Name.Equals(this.Name)) {
                return deviceNode.Name.CompareTo(this.Name);
            }
            if (!deviceNode.VendorDeviceName.Equals(this.VendorDeviceName)) {
                return deviceNode.VendorDeviceName.CompareTo(this.VendorDeviceName);
            }
            return deviceNode.ParameterHandler.LogicalNetwork.CompareTo(
                this.ParameterHandler.LogicalNetwork);
        }

        #endregion
    }
}
