using System.Collections.Generic;
using System.Net;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class UserDataFileReader : ConfigFileAccessor
    {
        public UserDataFileReader(string fileName) : base(fileName, false)
        {
        }

        /// <summary>
        /// Reads the machine name from the user data file.
        /// </summary>
        /// <returns></returns>
        public abstract string ReadMachineName();

        /// <summary>
        /// Reads the current IoDeviceId from the user data file.
        /// </summary>
        /// <returns></returns>
        public abstract ushort ReadIoDeviceId();

        /// <summary>
        /// Reads the ip settings from the file.
        /// </summary>
        public abstract TcpIpSettings ReadIpSettings();

        /// <summary>
        /// Reads the ip address from the user data file.
        /// </summary>
        /// <returns></returns>
        protected abstract IPAddress ReadIpAddress();

        /// <summary>
        /// Reads the mask address from the file.
        /// </summary>
        /// <returns></returns>
        protected abstract IPAddress ReadSubnetMask();

        /// <summary>
        /// Reads the gateway from the file.
        /// </summary>
        /// <returns></returns>
        protected abstract IPAddress ReadGateway();

        /// <summary>
        /// Reads the user unit data stored in the file.
        /// </summary>
        /// <returns></returns>
        public abstract Dictionary<int, AxisUserUnitData> ReadUserUnitData();

        /// <summary>
        /// Read the version of the ide that wrote the file.
        /// </summary>
        /// <returns></returns>
        public abstract string ReadIdeVersion();
    }
}
