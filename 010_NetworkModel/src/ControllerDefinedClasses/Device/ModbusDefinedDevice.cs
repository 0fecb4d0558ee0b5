using System;
using IdeUtil;

namespace DeviceHandler
{
    /// <summary>
    /// This class defines the io "header" for an EtherNetIp Adapter
    /// </summary>
    /// <criteria type="Theory" location="unit test">
    ///<cref>ModbusAdapterEip</cref>
    /// Modbus is implemented with the EtherNetIp adapter because
    /// the io size is defined by the header information
    ///</criteria>
    public class ModbusDefinedDevice : ModelDefinedDevice
    {
        public ModbusDefinedDevice(string fileLocation, string name, bool parsedelayedIo)
            : base(fileLocation, name, parsedelayedIo)
        {

        }


        /// <summary>
        /// This should return the device name to be used in
        /// the controller application
        /// </summary>
        public String VendorDeviceName
        {
            get
            {
                return (String)Name;
            }
        }

    }
}
