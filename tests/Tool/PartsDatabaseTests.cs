/*
 * Tests the parts database lookups by building a PartFactory over the build's IECGUIDB.sdf with
 * the language "en". Parts are looked up by part number, by supporting node and by device type,
 * and then their parameters, LEDs, I/O blocks and switch digits are read. Most tests get a new
 * factory from Parts(). The language test works on a copy of the database in a scratch folder, so
 * its inserted German rows stay out of the build's file.
 */
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using Ixbeza.IEC61131.IdeUtil;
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
        /// Each call opens a new connection through ToolTestData.Connect and makes a factory that
        /// reads English text.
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
            // The test expects a part object rather than null for an unknown number, with an empty
            // DeviceType.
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
                // The parameter name is passed as the failure message, so a failing run names the
                // missing parameter.
                Assert.True(servo.HasProperty(parameter), parameter);
            }
            // The range minimum is compared as the string "1", not as a number.
            Assert.Equal("1", servo[ParameterNumbers.NodeNumber].Range.Min);
        }

        [Fact]
        public void PartsBelowANodeAndOfAType()
        {
            PartFactory parts = Parts();
            List<IPart> servoNet = parts.GetPartsBySupportingNode(1);
            // The predicate overload passes if any part under node 1 has the servo's number.
            Assert.Contains(servoNet, delegate(IPart p) { return p.PartNumber == "SGDV-1R6A11A"; });
            // Only the first EIPDevice part is checked, so this depends on the order the query
            // returns.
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

        [Fact]
        public void SwitchDigitsAreReadInTheAskedLanguageOnly()
        {
            string folder = ToolTestData.ScratchFolder();
            // Copying first means the inserts below never touch the database that the other tests
            // open.
            File.Copy(Path.Combine(ToolTestData.BinDirectory, "IECGUIDB.sdf"), Path.Combine(folder, "IECGUIDB.sdf"));
            SqlCompactDBConnectionManager database = ToolTestData.Connect(folder);
            SqlCeCommand german = new SqlCeCommand();
            german.Connection = database.Connection;
            // ExecuteScalar runs the INSERT, and its result is ignored.
            german.CommandText = "INSERT INTO SwitchDigitLang VALUES (1, 0, 'de', 'Drehrichtung', '')";
            german.ExecuteScalar();
            // Adds German text for choices 0 and 1 of digit 0, which the English factory must
            // skip.
            german.CommandText = "INSERT INTO SwitchDigitChoiceLang VALUES (1, 0, 0, 'de', 'Links vorwärts'), (1, 0, 1, 'de', 'Rechts vorwärts')";
            german.ExecuteScalar();

            // The switch digits hang off parameter "000". Asking for "en" means a German row
            // leaking into the result would change the names checked below.
            IEnumerator<IDigit> digits = new PartFactory(database.Connection, "en").GetPart("SGDV-1R6A11A")["000"].MechatrolinkSwitch.GetEnumerator();
            Assert.True(digits.MoveNext());
            // Only the first digit is checked.
            Assert.Equal("Direction selection", digits.Current.Name);
            Assert.Equal(new string[] { "CCW is forward", "CW is forward" },
                digits.Current.Choices.ConvertAll(delegate(IDigitChoice choice) { return choice.DisplayText; }));
        }

        /// <summary>
        /// Count walks the enumerator to its end, so the enumerator cannot be read again
        /// afterwards.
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
