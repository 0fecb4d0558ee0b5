using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Abstraction defining transactional behavior to be supported by
    /// user data file writers.
    /// </summary>
    public abstract class UserDataFileWriter : ConfigFileAccessor, IConfigFileWriter
    {
        public UserDataFileWriter(string fileName) : base(fileName, false)
        {
        }

        #region IConfigFileWriter Members

        public abstract void SaveDocument(DeviceNode node, string newFileName);

        #endregion

        /// <summary>
        /// Writes tcp info to user data file.
        /// </summary>
        /// <param name="tcpNode"></param>
        public abstract void SaveTcpIPSettings(DeviceNode tcpNode);

        /// <summary>
        /// Writes the NETWORK IO device id to the file.
        /// </summary>
        /// <param name="node"></param>
        public abstract void SaveIoDeviceId(DeviceNode node);

        /// <summary>
        /// Writes unit data for axes in a project to the user data file.
        /// </summary>
        /// <param name="node"></param>
        public abstract void SaveUserUnitData(DeviceNode node);

        /// <summary>
        /// Writes the actual firmware to the user data file.
        /// </summary>
        /// <param name="controllerNode"></param>
        public abstract void SaveFirmwareVersion(DeviceNode controllerNode);
    }
}
