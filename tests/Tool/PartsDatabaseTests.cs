/*
 * Queries the parts database of the build through PartFactory. Parts are looked up by part number,
 * by supporting node or by device type, and their parameters, LEDs and IO blocks are read. Each
 * test opens its own connection through Parts.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;
using Xunit;

namespace Ixbeza.IEC61131.Tests.Tool
{
    /// <summary>
    /// The parts database's queries, as the tool's loader uses them.
    /// </summary>
    public class PartsDatabaseTests
    {
        /// <summary>
        /// A new factory on a new connection each call, with the language "en".
        /// </summary>
        private static PartFactory Parts()
        {
            return new PartFactory(ToolTestData.Connect().Connection, "en");
        }

        [Theory]
        [InlineData("MP2300S", "Controller")]
        [InlineData("SGDV-1R6A11A", "MechatrolinkServo")]
        [InlineData("LIO-01", "Module")]
        [InlineData("EIP-GENERIC", "EIPDevice")]
        [InlineData("MBTCP-GENERIC", "ModBusTCP")]
        public void PartIsFoundByItsNumber(string partNumber, string deviceType)
        {
            Assert.Equal(deviceType, Parts().GetPart(partNumber).DeviceType);
        }

        [Fact]
        public void UnknownPartHasNoDeviceType()
        {
            // A part number missing from the database still yields a part object rather than an
            // exception, with an empty device type.
            Assert.Equal("", Parts().GetPart("LIO-99").DeviceType);
        }

        [Fact]
        public void ServoHasTheParametersTheWritersRead()
        {
            IPart servo = Parts().GetPart("SGDV-1R6A11A");
            foreach (string parameter in new string[] { ParameterNumbers.NodeNumber, ParameterNumbers.NetworkNumber, ParameterNumbers.AxisName,
                ParameterNumbers.AxisNumber, ParameterNumbers.AmplifierModel, ParameterNumbers.MotorPartNumber, ParameterNumbers.LoadType,
                ParameterNumbers.UserUnits, ParameterNumbers.ForwardPositionLimit, ParameterNumbers.MAVFilterEnable })
            {
                Assert.True(servo.HasProperty(parameter), parameter);
            }
            // Range.Min is compared as text, so the bound is held as a string.
            Assert.Equal("1", servo[ParameterNumbers.NodeNumber].Range.Min);
        }

        [Fact]
        public void PartsBelowANodeAndOfAType()
        {
            PartFactory parts = Parts();
            // Only membership is checked here, not the order or number of parts returned.
            List<IPart> servoNet = parts.GetPartsBySupportingNode(1);
            Assert.Contains(servoNet, delegate(IPart p) { return p.PartNumber == "SGDV-1R6A11A"; });
            // Only the first part of that device type is checked.
            Assert.Equal("EIP-GENERIC", parts.GetPartsByDeviceType("EIPDevice")[0].PartNumber);
        }

        [Fact]
        public void PartHasItsLedsAndIo()
        {
            PartFactory parts = Parts();
            Assert.Equal(6, Count(parts.GetPart("MP2300S").LedEnumerator));
            IPart module = parts.GetPart("LIO-01");
            Assert.Equal(2, Count(module.IoBlockEnumerator));
            Assert.Equal(16, module.Io.InBlockSize);
        }

        /// <summary>
        /// Walks the enumerator to its end, so an enumerator passed in is used up and cannot be
        /// counted again.
        /// </summary>
        private static int Count<T>(IEnumerator<T> enumerator)
        {
            int count = 0;
            while (enumerator.MoveNext())
            {
                count++;
            }
            return count;
        }
    }
}
