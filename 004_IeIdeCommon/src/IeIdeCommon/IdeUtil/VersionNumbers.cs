using System;


namespace Ixbeza.IEC61131.IdeUtil
{
	/// <summary>
    /// Contains Versions Numbers for Firmware and IDE.  This is the only
    /// file that should require updating for version releases.
	/// </summary>
    public static class VersionNumbers
	{
        /// <summary>
        /// Firmware Version Numbers
        /// </summary>
        public static class Firmware
        {
            private const string oldestSupported_ = "1.0.4.5";
            public static string OldestSupported
            { get { return oldestSupported_; } }

            private const string xmlVersionTagSupported_ = "1.0.6.1";
            public static string XmlVersionTagSupported
            { get { return xmlVersionTagSupported_; } }

            private const string retainModbusInputs_ = "1.0.7.4";
            private const string camSupported_ = "1.1.0.1";
            public static string CamSupported
            { get { return camSupported_; } }

            private const string virtualAxis_ = "1.1.0.4";
            public static string VirtualAxisSupported
            { get { return virtualAxis_; } }

            /// <summary>
            /// Starting in version 1.1.2.3 of the firmware, the controller will return
            /// a maximum of 255 port retries.  Prior to that, there was no limitation
            /// on the firmware.
            /// </summary>
            private const string maxRetries_ = "1.1.2.3";
            public static string MaxRetries
            { get { return maxRetries_; } }

            private const string vff_ = "1.1.3.4";
            public static string VelocityFeedForward
            {
                get { return vff_; }
            }

            public static string RetainModbusInputs
            {
                get { return retainModbusInputs_; }
            }
        }

        
        /// <summary>
        /// IDE Version Numbers
        /// </summary>
        public static class Ide
        {


            private const string oldestSupported_ = "1.0.5.1";
            public static string OldestSupported
            { get { return oldestSupported_; } }

            

            // This is the most recent version of the 1.1 branch with updated
            // to serialization of drivepn axes.
            private const string axisDrivePnChanged_ = "1.1.0.11";
            public static string AxisDrivePnSerializationChanged
            { get { return axisDrivePnChanged_; } }
        }
	}
}
