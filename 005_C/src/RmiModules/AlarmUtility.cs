/*
 * Reads alarm data for a controller: history is fetched as XML from the controller's web server
 * and each alarmRecord element is deserialized into an AlarmRecord, while current alarms come from
 * the AlarmManager passed in. Every history call goes through GetControllerAlarmHistory, so each
 * one makes a fresh HTTP request. The axis variants keep only entries whose source equals the
 * given string.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
	public class AlarmUtility:IAlarmUtility
	{
		protected const string ALARM_HISTORY_XML_PATH_ = "ops/alarmhistory.xml";
		protected const string ALARM_RECORD_XPATH_ = "//webContent/ssiEnvelope/alarmRecord";
		protected Connection connection_;
		protected AlarmManager alarmManager_;
		
		public AlarmUtility (Ixbeza.IEC61131.RMI.Util.Connection c, AlarmManager m)
		{
			connection_ = c;
			alarmManager_ = m;
		}
		
		protected XmlNodeList GetControllerAlarmHistory()
		{
			string uri = string.Format("http://{0}/{1}", connection_.IpAddress, ALARM_HISTORY_XML_PATH_);
			XmlDocument alarmHistoryDoc = new XmlDocument();
			alarmHistoryDoc.XmlResolver = null;
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTDs in the response are skipped and no external resource is resolved, on the reader
			// that actually loads the document.
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(uri, settings))
				alarmHistoryDoc.Load(reader);
			// Only alarmRecord elements under webContent/ssiEnvelope are selected; with none, the
			// list is empty and the callers return an empty array.
			return alarmHistoryDoc.SelectNodes(ALARM_RECORD_XPATH_);
		}
		
		protected AlarmRecord DeserializeAlarmRecord(XmlNode alarmRecord)
		{
			XmlSerializer ser = new XmlSerializer(typeof(AlarmRecord));
			XmlNodeReader r = new XmlNodeReader(alarmRecord);
			object res = ser.Deserialize(r);
			return (AlarmRecord)res;
		}
		protected bool IsAxisHistoryRecord(XmlNode alarmRecord, string axis)
		{
			if (alarmRecord == null)
				return false;
			
			foreach(XmlNode child in alarmRecord)
			{
				if((child.Name == "source") && (child.InnerText == axis))
				{
					return true;
				}
			}
			return false;
		}
		public AlarmRecord[] GetAlarmHistory()
		{
			AlarmRecord[] retVal = new AlarmRecord[0];
			
			XmlNodeList alarmRecords = GetControllerAlarmHistory();
			if(alarmRecords != null)
			{
				int i = 0;
				AlarmRecord ar;
				
				retVal = new AlarmRecord[alarmRecords.Count];
				
				foreach(XmlNode alarmRecord in alarmRecords)
				{
					ar = this.DeserializeAlarmRecord(alarmRecord);
					retVal[i] = new AlarmRecord();
					retVal[i++] = ar;
				}
			}
			
			return retVal;
		}
		
		public AlarmRecord[] GetAlarmHistory(string axis)
		{
			AlarmRecord[] retVal = new AlarmRecord[0];
			
			XmlNodeList alarmRecords = GetControllerAlarmHistory();
			if(alarmRecords != null)
			{
				int i = 0;
				AlarmRecord ar;
				
				int axisCount = 0;
								
				// First pass counts records with a direct source child equal to axis, so the array
				// can be sized before deserializing.
				foreach(XmlNode alarmRecord in alarmRecords)
				{
					if(this.IsAxisHistoryRecord(alarmRecord, axis))
					{
						++axisCount;
					}
				}
				
				retVal = new AlarmRecord[axisCount];
				
				// Second pass deserializes every record and keeps those whose alarmSrc equals
				// axis, filling slots in document order.
				foreach(XmlNode alarmRecord in alarmRecords)
				{
					ar = this.DeserializeAlarmRecord(alarmRecord);
					if (ar != null)
						if (ar.alarmSrc == axis)
						{
							retVal[i] = new AlarmRecord();
							retVal[i++] = ar;
						}
				}
			}
			
			return retVal;
		}
		
		public Alarm[] GetAxisAlarms (string axis)
		{
			Alarm[] retVal = new Alarm[0];
			Alarm[] alarms = alarmManager_.GetAlarms();
			if (alarms != null)
			{
				ArrayList axisAlarmIndexes = new ArrayList();
				
				// Matching indexes are collected first so the result is allocated at its exact
				// size; with no match the empty array is returned.
				for (int i = 0; i < alarms.Length; ++i)
				{
					if (alarms[i].alarmSrc == axis)
						axisAlarmIndexes.Add(i);
				}
				
				if (axisAlarmIndexes.Count > 0)
				{
					retVal = new Alarm[axisAlarmIndexes.Count];
					for (int i = 0; i < axisAlarmIndexes.Count; ++i)
					{
						int index = Convert.ToInt32(axisAlarmIndexes[i]);
						retVal[i] = new Alarm();
						retVal[i].alarmCode = alarms[index].alarmCode;
						retVal[i].alarmSrc = alarms[index].alarmSrc;
					}
				}
			}
			return retVal;
		}
	}
}
