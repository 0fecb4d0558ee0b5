/*
 * Reads ServoNet configuration values for the oldest supported firmware: the mlink communication
 * cycle as a millisecond string, and a fixed retry count of zero.
 */
using System;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Version-specific reader of ServoNetCfg.xml.  This Basic one handles v1.0.2.8 and 
    /// everything prior.
    /// </summary>
    public class BasicServoNetFileReader : ServoNetFileReader
    {
        public BasicServoNetFileReader(string fileName)
            : base(fileName)
        {
            // Marks this reader with the oldest supported firmware version;
            // MaxRetriesServoNetFileReader derives from it and sets its own.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
        }

        /// <summary>
        /// Reads the cycle time in milliseconds, "1.0" if it is missing or unknown.
        /// </summary>
        /// <returns></returns>
        public override string ReadMLinkCommCycle()
        {
            // The cycleTime element may sit at any depth under an mlinkComm element, and the first
            // match is used.
            XmlNode cycleProperty = xmlDocument_.SelectSingleNode("descendant::mlinkComm/cycleTime");
            if (cycleProperty != null)
            {
                // The token is trimmed and matched case-sensitively; for example, period_1_5_ms
                // gives "1.5".
                string value = cycleProperty.InnerText.Trim();
                if ("period_500_us".Equals(value))
                {
                    return "0.5";
                }
                else if ("period_1_ms".Equals(value))
                {
                    return "1.0";
                }
                else if ("period_1_5_ms".Equals(value))
                {
                    return "1.5";
                }
                else if ("period_2_ms".Equals(value))
                {
                    return "2.0";
                }
                else if ("period_2_5_ms".Equals(value))
                {
                    return "2.5";
                }
                else if ("period_3_ms".Equals(value))
                {
                    return "3.0";
                }
                else if ("period_3_5_ms".Equals(value))
                {
                    return "3.5";
                }
                else if ("period_4_ms".Equals(value))
                {
                    return "4.0";
                }
            }

            return "1.0";
        }

        /// <summary>
        /// Always zero here; MaxRetriesServoNetFileReader falls back to this value when its file
        /// has no maxRetry setting.
        /// </summary>
        public override int ReadMaxRetries()
        {
            return 0;
        }
    }
}
