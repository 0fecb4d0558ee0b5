/*
 * Flattens a task XML file into a list of DeviceData records. Each device element becomes one
 * record, tagged with the name of its enclosing task and holding its ioGroup texts.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Reads "TaskFile".mwt file (XML format)
    /// </summary>
    public class BasicTaskFileReader : TaskFileReader
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">Full path to Task*.mwt file that this object will read. Should not be null</param>
        public BasicTaskFileReader( string fileName ) : base( fileName ) { }

        #region Interface Data
        public override List<DeviceData> ReadTaskInfo()
        {
            List<DeviceData> deviceList = new List<DeviceData>();

            XmlNode tasksNode = xmlDocument_.SelectSingleNode( "tasks" );
            // Only direct task children of the root tasks element are read.
            XmlNodeList tasksList = tasksNode.SelectNodes( "task" );

            if ( tasksList == null )
                // we don't have any tasks, just return the empty list
                return deviceList;

            DeviceData task;
            string taskName;
            XmlNodeList devices;
            XmlNodeList ioGroups;

            // For example, a task named Main with two device elements yields two records, both
            // with Task set to Main.
            foreach ( XmlNode xmlTask in tasksList )
            {
                taskName = xmlTask.SelectSingleNode( "name" ).InnerText;

                // Read devices for this task
                devices = xmlTask.SelectNodes( "device" );
                foreach ( XmlNode xmlDevice in devices )
                {
                    task = new DeviceData();
                    task.Task = taskName;
                    // Each device must have partNum, partName, id and deviceType children; a
                    // missing child makes InnerText throw.
                    task.PartNum = xmlDevice.SelectSingleNode( "partNum" ).InnerText;
                    task.PartName = xmlDevice.SelectSingleNode( "partName" ).InnerText;
                    // The id text must parse as an integer and deviceType must exactly name a
                    // DeviceTypeWithTaskAssignment member, or the conversion throws.
                    task.Id = Convert.ToInt32( xmlDevice.SelectSingleNode( "id" ).InnerText );
                    task.DeviceType = (DeviceTypeWithTaskAssignment)Enum.Parse( typeof( DeviceTypeWithTaskAssignment ),
                        xmlDevice.SelectSingleNode( "deviceType" ).InnerText );

                    ioGroups = xmlDevice.SelectNodes( "ioGroup" );
                    // IoGroupNames is always a fresh list, which stays empty when the device has
                    // no ioGroup children.
                    task.IoGroupNames = new List<string>();
                    foreach( XmlNode ioGroupNode in ioGroups )
                    {
                        task.IoGroupNames.Add( ioGroupNode.InnerText );
                    }

                    deviceList.Add( task );
                }
            }

            return deviceList;
        }
        #endregion
    }
}
