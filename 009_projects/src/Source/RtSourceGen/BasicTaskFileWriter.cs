/*
 * Rebuilds the tasks section of a task XML document from a device tree. WriteDeviceList clears or
 * creates the root tasks element and groups every device that has its own I/O task by task name.
 * For each group, GetTaskNode emits a task element, and DeviceXmlNodeFactory builds one device
 * element per node. The factory chooses a type from the part's device type string, derives an id
 * from that type, and lists the device's I/O group names. Every element is created through the
 * shared xmlDocument_ field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Class to write basic Task file in xml format.
  /// </summary>
  public class BasicTaskFileWriter : TaskFileWriter
  {
     /// <summary>
    /// Initializes a new instance of the <see cref="BasicTaskFileWriter"/> class.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public BasicTaskFileWriter(string fileName) : base(fileName)
    {
    }

    /// <summary>
    /// Writes the device list.
    /// </summary>
    /// <param name="node">Node.</param>
    public override void WriteDeviceList(DeviceNode node)
    {
      // The XPath is evaluated against the document itself, so this finds the root element only if
      // that root is named tasks.
      XmlNode tasksNode = xmlDocument_.SelectSingleNode("tasks");
      if (tasksNode == null)
      {
        // The XML document allows only one root element, so this append works only while the
        // document has no other root.
        tasksNode = xmlDocument_.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "tasks", ""));
      }
      // Clears old children and attributes, so repeated calls rewrite the section instead of
      // adding to it.
      tasksNode.RemoveAll();
      List<DeviceNode> ioNodes = node.ListNodes();
      Dictionary<string,List<DeviceNode>> taskDict = new Dictionary<string,List<DeviceNode>>();

      // set dict key as task name
      // add nodes based on their task
      // if node has no task, ignore
      foreach (DeviceNode ioNode in ioNodes)
      {
        // Devices without their own task are left out of the output entirely.
        if (HasOwnTask(ioNode))
        {
          // Devices with the same Io.Task string share one list, keeping the order in which
          // ListNodes returned them.
          if (taskDict.ContainsKey(ioNode.Io.Task))
          {
            taskDict[ioNode.Io.Task].Add(ioNode);
          }
          else
          {
            List<DeviceNode> nodes = new List<DeviceNode>();
            nodes.Add(ioNode);
            taskDict.Add(ioNode.Io.Task, nodes);
          }
        } 
       }
      
      // for each key in dictionary, create task node for it and add all devices with that task
      foreach (KeyValuePair<string, List<DeviceNode>> task in taskDict)
      {
        // Each distinct task name produces exactly one task element.
        tasksNode.AppendChild(GetTaskNode(task.Key, task.Value));
      }    
    }

    /// <summary>
    /// Determines whether the specified node has own task.
    /// </summary>
    /// <returns><c>true</c> if the specified node has own task; otherwise, <c>false</c>.</returns>
    /// <param name="node">Node.</param>
    private bool HasOwnTask(DeviceNode node)
    {
      // HasIo is checked first so that Io is only read when it is present; devices whose I/O type
      // is ModbusServer are excluded here.
      return (node.HasIo() && node.Io.IoType != DeviceIo.DeviceIoType.None && node.Io.IoType != DeviceIo.DeviceIoType.ModbusServer);
    }

    /// <summary>
    /// Gets the task node.
    /// </summary>
    /// <returns>The task node.</returns>
    /// <param name="taskName">Task name.</param>
    /// <param name="nodes">Nodes.</param>
    private XmlNode GetTaskNode(string taskName, List<DeviceNode> nodes)
    {
      // if background then task name is empty
      if (taskName.Equals(IdeConstants.BackgroundTask))
      {
        // The background task is written with an empty name element.
        taskName = "";
      }
      XmlNode taskNode = xmlDocument_.CreateNode(XmlNodeType.Element, "task", "");
      taskNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "name", "")).InnerText = taskName;

      // for each device in device list, get its properties and add to the xml
      foreach (DeviceNode devNode in nodes)
      {
        taskNode.AppendChild(DeviceXmlNodeFactory.GetDeviceXmlNode(xmlDocument_, devNode));
      }
      return taskNode;
    }
    
    /// <summary>
    /// Device xml node factory.
    /// </summary>
    protected static class DeviceXmlNodeFactory
    {
      /// <summary>
      /// Gets the device xml node.
      /// </summary>
      /// <returns>The device xml node.</returns>
      /// <param name="doc">Document.</param>
      /// <param name="node">Node.</param>
      public static XmlNode GetDeviceXmlNode(XmlDocument doc, DeviceNode node)
      {
        // The element is returned unattached, and the caller appends it under the task element.
        XmlNode devNode = doc.CreateNode(XmlNodeType.Element, "device", "");

        DeviceTypeWithTaskAssignment type = GetDeviceType(node);
        devNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "deviceType", "")).InnerText = type.ToString();
        devNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "id", "")).InnerText = GetId(node, type);
        devNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "partNum", "")).InnerText = node.NodePart.PartNumber;
        devNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "partName", "")).InnerText = node.Name;

        List<string> ioGroups = GetIoGroups(node);
        foreach (string group in ioGroups)
        {
          devNode.AppendChild(doc.CreateNode(XmlNodeType.Element, "ioGroup", "")).InnerText = group;
        }
        return devNode;
      }
 
      /// <summary>
      /// Gets the type of the device.
      /// </summary>
      static private DeviceTypeWithTaskAssignment GetDeviceType(DeviceNode node)
      {
      
        // Comparisons are exact and case-sensitive; a part type that matches none of these strings
        // falls through to UNDEFINED.
        if (("MechatrolinkServo").Equals(node.NodePart.DeviceType))
        {
          return DeviceTypeWithTaskAssignment.MECHATROLINK_II_AXIS;
        }
     
        else if (("EIPDevice").Equals(node.NodePart.DeviceType))
        {
           return DeviceTypeWithTaskAssignment.EIP_IO_SLAVE;
        }
      
        else if (("ModBusTCP").Equals(node.NodePart.DeviceType))
        {
           return DeviceTypeWithTaskAssignment.MODBUS_TCP_SLAVE;
        }
      
        else if (("MechatrolinkIO").Equals(node.NodePart.DeviceType))
        {
           return DeviceTypeWithTaskAssignment.MECHATROLINK_II_IO;
        }

        else if (("Module").Equals(node.NodePart.DeviceType))
        {
           return DeviceTypeWithTaskAssignment.MODULE;
        }
      
        else if (("Controller").Equals(node.NodePart.DeviceType))
        {
          // Modbus server blocks are checked first, so a controller with both Modbus blocks and
          // EIP assemblies is reported as MODBUS_TCP_SERVER, and a controller with neither is
          // reported as UNDEFINED.
          if (node.Io.ModbusServerBlocks.Count > 0)
          {
            return  DeviceTypeWithTaskAssignment.MODBUS_TCP_SERVER;
          }
          else if (node.Io.ServerAssemblyInstances.Count > 0)
          {
            return DeviceTypeWithTaskAssignment.EIP_SERVER;
          }
        } 
        
        // no task at all
        return DeviceTypeWithTaskAssignment.UNDEFINED;
      }
      
      /// <summary>
      /// Gets the identifier.
      /// </summary>
      /// <returns>The identifier.</returns>
      /// <param name="node">Node.</param>
      /// <param name="type">Type.</param>
      static private string GetId(DeviceNode node, DeviceTypeWithTaskAssignment type)
      {
        switch (type)
        {
          case DeviceTypeWithTaskAssignment.MECHATROLINK_II_IO:
          case DeviceTypeWithTaskAssignment.MECHATROLINK_II_AXIS:
            // The network number and node number are packed into one 16-bit id.
            byte[] vals = new byte[2];
            // Convert.ToByte throws OverflowException for values above 255.
            vals[0] = Convert.ToByte(node.GetInstanceParameter(ParameterNumbers.NetworkNumber).ParameterValue);
            vals[1] = Convert.ToByte(node.GetInstanceParameter(ParameterNumbers.NodeNumber).ParameterValue);
            // BitConverter uses the machine byte order. On a little-endian host, network 1 and
            // node 3 give 3*256+1 = 769, and a node number of 128 or more makes the id negative.
            return BitConverter.ToInt16(vals, 0).ToString();
          
          case DeviceTypeWithTaskAssignment.EIP_IO_SLAVE:
          case DeviceTypeWithTaskAssignment.MODBUS_TCP_SLAVE:
            return node.Io.NetworkIo.Id.ToString();
          
          case DeviceTypeWithTaskAssignment.EIP_SERVER:
          case DeviceTypeWithTaskAssignment.MODBUS_TCP_SERVER:
            // Server devices always get id 0.
            return "0";
          
          case DeviceTypeWithTaskAssignment.MODULE:
            // The cast throws InvalidCastException if a Module part does not carry a
            // ModuleNodeType.
            return ((ModuleNodeType)(node.NodeType)).SlotNumber.ToString();
          
          default:
            // UNDEFINED devices get -1.
            return "-1";
        }
      }

      /// <summary>
      /// Gets the io groups.
      /// </summary>
      /// <returns>The io groups.</returns>
      /// <param name="node">Node.</param>
      static private List<string> GetIoGroups(DeviceNode node)
      {
        List<string> groups = new List<string>();
        
        switch (node.NodePart.DeviceType)
        {
          case "EIPDevice":
            // The input group is added when either assembly exists, so an output-only device with
            // group 4 still yields both i4 and o4.
            if (node.Io.InputAssembly != null || node.Io.OutputAssembly != null)
            {
              groups.Add("i" + node.Io.EipIoGroup);
            }
            if (node.Io.OutputAssembly != null)
            {
              groups.Add("o" + node.Io.EipIoGroup);
            }
            break;
           case "ModBusTCP":
            // There is one entry per data block with no duplicate check, so two input blocks in
            // group 2 give i2 twice.
            IEnumerator<ModbusDataBlock> dataBlockIterator = node.Io.GetDataBlocks();
            while (dataBlockIterator.MoveNext())
            {
              if (dataBlockIterator.Current.FunctionCode.Input)
              {
                groups.Add("i" + dataBlockIterator.Current.IoGroup);
              }
              else
              {
                groups.Add("o" + dataBlockIterator.Current.IoGroup);
              }
            }
              break;
           case "Controller":
            // This branch uses IoType rather than the block counts that GetDeviceType checks; a
            // controller of any other I/O type contributes no groups.
            if (node.Io.IoType == DeviceIo.DeviceIoType.EipServer)
            {
              foreach (int id in node.Io.ServerAssemblyInstances)
              {
                groups.Add(IoGroupNameBuilder.EipIoGroupName(id));
              }
            }
            else if (node.Io.IoType == DeviceIo.DeviceIoType.ModbusServer)
            {
              foreach (ModbusServerBlock serverBlock in node.Io.ModbusServerBlocks)
              {
                groups.Add(IoGroupNameBuilder.ModbusIoGroupName(serverBlock.Name));
              }
            }
            break;
          default:
            IEnumerator<DeviceIoBlock> blockEnumerator = node.Io.GetIOBlocks();
            // The && short-circuits, so the enumerator is advanced only when the device has I/O.
            // The do-while then processes the block that this MoveNext already reached.
            if (node.Io.HasIo() && blockEnumerator.MoveNext())
            {
              do
              {
                string ioGroup;
                if (blockEnumerator.Current.IsInput)
                {
                  // Every digital input block maps to the same name, so the Contains check below
                  // keeps only one entry.
                  ioGroup = IoGroupNameBuilder.BuildInputGroupName(DeviceNodeUtilities.GetUniqueId(node));
                }
                else
                {
                  ioGroup = IoGroupNameBuilder.BuildOutputGroupName(DeviceNodeUtilities.GetUniqueId(node));
                }
                if (blockEnumerator.Current.IoDescription.Analog)
               {
                 // Starting from MaxValue, the scan finds the smallest Id among analog blocks of
                 // the same direction. The current block always qualifies, so the result never
                 // exceeds its own Id.
                 ulong lastId = ulong.MaxValue;
                 IEnumerator<DeviceIoBlock> analogBlocks = node.Io.GetIOBlocks();
                 while (analogBlocks.MoveNext())
                 {
                   if (analogBlocks.Current.IoDescription.Analog && analogBlocks.Current.IsInput == blockEnumerator.Current.IsInput &&
                       analogBlocks.Current.Id < lastId)
                   {
                     lastId = analogBlocks.Current.Id;
                   }
                 }
                 // All analog blocks of one direction share a suffix. For example, analog inputs 7
                 // and 5 both become the input name plus A5.
                 ioGroup = ioGroup + "A" + lastId.ToString();
               }
                if (!groups.Contains(ioGroup))
                {
                  groups.Add(ioGroup);
                }
              } while (blockEnumerator.MoveNext());
            }
            break;
        }
        return groups;
      }
    }
  }
}
