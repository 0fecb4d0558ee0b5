/*
 * Checks which axis, servo network and IO reader and writer classes the factory picks for a
 * firmware version. Readers take the version from the actualFirmware element of a copied
 * userdata.xml, while writers take a version object built from the string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.MelneNoProject;
using Xunit;

namespace Ixbeza.IEC61131.Tests.Tool
{
    /// <summary>
    /// The choice of the config file readers and writers by firmware version, as the tool's loader gets them.
    /// </summary>
    public class VersionChoiceTests
    {
        [Theory]
        [InlineData("1.1.3.4", typeof(VFFAxisFileReader), typeof(MaxRetriesServoNetFileReader), typeof(RetainInputsIoFileReader))]
        [InlineData("1.1.0.4", typeof(VirtualAxisAxisFileReader), typeof(BasicServoNetFileReader), typeof(RetainInputsIoFileReader))]
        [InlineData("1.0.4.5", typeof(BasicAxisFileReader), typeof(BasicServoNetFileReader), typeof(BasicIoFileReader))]
        public void ReadersFollowTheFirmwareInUserData(string firmware, Type axis, Type servoNet, Type io)
        {
            string directory = ToolTestData.CopySet();
            string userData = Path.Combine(directory, "userdata.xml");
            File.WriteAllText(userData, File.ReadAllText(userData).Replace("<actualFirmware>1.1.3.4</actualFirmware>",
                "<actualFirmware>" + firmware + "</actualFirmware>"));

            ConfigFilesReader reader = SerializationManagerFactory.GetConfigFilesReader(directory, ResourceLoad.Offline, null, false, "", true);

            // IsType demands the exact class, so a subclass of the expected reader would fail.
            Assert.IsType(axis, reader.AxisFileReader);
            Assert.IsType(servoNet, reader.ServoNetFileReader);
            Assert.IsType(io, reader.IoFileReader);
        }

        [Theory]
        [InlineData("1.1.3.4", typeof(VFFAxisFileWriter), typeof(MaxRetriesServoNetFileWriter), typeof(RetainInputsIoFileWriter))]
        [InlineData("1.0.6.1", typeof(VersionSpecificAxisFileWriter), typeof(VersionSpecificServoNetFileWriter), typeof(VersionSpecificIoFileWriter))]
        [InlineData("1.0.4.5", typeof(BasicAxisFileWriter), typeof(BasicServoNetFileWriter), typeof(BasicIoFileWriter))]
        public void WritersFollowTheFirmware(string firmware, Type axis, Type servoNet, Type io)
        {
            // The version is passed in directly rather than written into userdata.xml.
            ConfigFilesWriter writer = SerializationManagerFactory.GetConfigFilesWriter(ToolTestData.CopySet(), new List<string>(),
                ProductVersionFactory.GetProductVersion(firmware), null, null, false);

            Assert.IsType(axis, writer.AxisFileWriter);
            Assert.IsType(servoNet, writer.ServoNetFileWriter);
            Assert.IsType(io, writer.IoFileWriter);
        }
    }
}
