/*
 * Resolves alarm codes into alarm objects by reading the alarm XML file, and caches each
 * successful lookup in a static dictionary keyed by the lowercased code. GetInstanceAlarm wraps
 * the resolved alarm with a source and a timestamp. The int overload first formats the code as
 * eight uppercase hex digits. A lookup that fails returns an AlarmNotFound that is not cached, so
 * the file is loaded again on the next request for that code.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
    public static class AlarmFactory
    {
        private static Dictionary<String, IAlarm> alarmHash_ = new Dictionary<String, IAlarm>();
        private static String fileName_ = Locations.Local.AlarmsLocation;

        public static IAlarm GetAlarm(string alarmCode)
        {
            // Lowercasing makes the cache key case-insensitive, so "ABCD0001" and "abcd0001" share
            // one entry.
            alarmCode = alarmCode.ToLower();

            if (alarmHash_.ContainsKey(alarmCode))
            {
                return alarmHash_[alarmCode];
            }

            // Builds the display code, e.g. "0000abcd" becomes "0000 abcd" and then "0000 ABCD". A
            // code shorter than four characters makes Insert throw here, outside the try, so the
            // exception reaches the caller.
            string lookupAlarmCode = alarmCode.Insert(4, " ").ToUpper();
            IAlarm retAlarm = null;

            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(fileName_);
                string severity = "";
                string description = "";
                string longDescription = "";

                // The lowercase code is tried first and the uppercase form second, so the file may
                // store codes in either case.
                XmlNode thisAlarm = xDoc.SelectSingleNode("alarmInfo/alarm[ code = \"" + alarmCode + "\"]");
                if (thisAlarm == null)
                {
                    thisAlarm = xDoc.SelectSingleNode("alarmInfo/alarm[ code = \"" + alarmCode.ToUpper() + "\"]");
                }

                // If neither query matched, thisAlarm is null and this throws; the catch turns
                // that into an AlarmNotFound.
                severity = thisAlarm.SelectSingleNode("severity").InnerText;
                description = thisAlarm.SelectSingleNode("description").InnerText;
                longDescription = thisAlarm.SelectSingleNode("long-description").InnerText;
                retAlarm = new Alarm(lookupAlarmCode, severity, description, longDescription);

                // Only alarms found in the file are cached.
                alarmHash_.Add(alarmCode, retAlarm);
            }
            catch (Exception)
            {
                retAlarm = new AlarmNotFound(lookupAlarmCode);
            }

            if (retAlarm == null)
            {
                retAlarm = new AlarmNotFound(lookupAlarmCode);
            }

            return retAlarm;
        }

        public static IInstanceAlarm GetInstanceAlarm(string alarmCode, string alarmSource, string timeStamp)
        {

            IAlarm alarmInfo = GetAlarm(alarmCode);
            return new InstanceAlarm(alarmInfo, timeStamp, alarmSource);
        }

        public static IInstanceAlarm GetInstanceAlarm(int alarmCode, String alarmSource)
        {
            // For example, 255 becomes "000000FF". A negative value prints its two's-complement
            // bits, so -1 becomes "FFFFFFFF". No timestamp is given.
            return GetInstanceAlarm(String.Format("{0:X8}", alarmCode), alarmSource, "");
        }
    }
}
