/*
 * Extends the online system manager so it also writes and reads the default gateway on the
 * controller. The rest of the TCP/IP settings are left to the base class.
 */
namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    public class OnlineControllerSystemManagerWithGateway : OnlineControllerSystemManager
    {
        public override bool ChangeAddressOnController (IdeUtil.TcpIpSettings settings)
        {
            // The base call's result is discarded. This override returns true once the gateway
            // write completes without throwing.
            base.ChangeAddressOnController(settings);
            // The gateway is written as text at index 1, and ReadTcpIpSettings reads back the same
            // index.
            rmiManager_.Controller.IPSettings.SetGateway(settings.DefaultGateway.ToString(), 1);

            return true;
        }

        #region Public methods

        /// <summary>
        /// Reads the TCP/IP settings, including the default gateway, from the
        /// Controller.
        /// </summary>
        public override IdeUtil.TcpIpSettings ReadTcpIpSettings()
        {
            IdeUtil.TcpIpSettings settings = base.ReadTcpIpSettings();
            settings.DefaultGateway = new System.Net.IPAddress(IdeUtil.IpAddressUtilities.StringToBytes(rmiManager_.Controller.IPSettings.GetGateway(1)));

            return settings;
        }
        #endregion Public methods
    }
}
