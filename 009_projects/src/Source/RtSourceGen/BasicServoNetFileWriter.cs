/*
 * Builds the servoNet XML settings for a controller's ServoNet network from the device tree.
 * WriteDocument takes the first controller node and then its first ServoNet network node, reads
 * the cycle time and retry count from that node's type, and calls the three writers in a fixed
 * order. All three edit the xmlDocument_ inherited from the base class. WriteJL080 must run before
 * WriteWorkTask, because workTask is placed right after JL080 when that element exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Class to write basic ServoNet file in xml format.
  /// </summary>
  public class BasicServoNetFileWriter : ServoNetFileWriter
  {
    private int versionPriority_ = 12;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="BasicServoNetFileWriter"/> class.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public BasicServoNetFileWriter(string fileName) : base(fileName)
    {
      // Sets the oldest supported firmware version; subclasses such as
      // VersionSpecificServoNetFileWriter overwrite version_ after this base constructor runs.
      version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
    }
    
    /// <summary>
    /// Writes the document.
    /// </summary>
    /// <param name="node">The root node of the Config.xml document from MotionWorksIEC.</param>
    protected override void WriteDocument(DeviceNode node)
    {
      // Only the first controller found is used; an empty list throws at the index below.
      List<DeviceNode> networkNodes = node.FindNodesByType("ControllerNodeType");
			DeviceNode networkNode = networkNodes[0];
			networkNodes = networkNode.FindNodesByType("ServoNetNetworkNodeType");
      // When this lookup yields null, nothing is written and the document is left as it was.
      if (networkNodes == null)
      {
        return;
      }
      ServoNetNetworkNodeType networkNodeType = (ServoNetNetworkNodeType)networkNodes[0].NodeType;

      WriteMlinkCommCycle(networkNodeType.MlinkCommCycle);
      WriteJL080(networkNodeType.MaxRetries);
      WriteWorkTask();
    }
    
    /// <summary>
    /// Writes the mlink comm cycle.
    /// </summary>
    /// <param name="updateRate">Update rate.</param>
    protected override void  WriteMlinkCommCycle(string updateRate)
    {
      // An existing cycleTime anywhere in the document is reused, so repeated writes replace its
      // text rather than add a second element; otherwise servoNet/mlinkComm/cycleTime is built,
      // adding mlinkComm only when it is missing.
      XmlNode mlinkCommCycleNode = xmlDocument_.SelectSingleNode("descendant::cycleTime");

      if (mlinkCommCycleNode == null)
      {
        XmlNode networkNode = xmlDocument_.SelectSingleNode("servoNet");
        XmlNode mlinkCommNode = networkNode.SelectSingleNode("descendant::mlinkComm");
        if (mlinkCommNode == null)
        {
          mlinkCommNode = networkNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "mlinkComm", ""));
        }
        mlinkCommCycleNode = xmlDocument_.CreateNode(XmlNodeType.Element, "cycleTime", "");
        mlinkCommNode.AppendChild(mlinkCommCycleNode);
      }

			// Exact string match maps millisecond values to period names, e.g. "1.5" becomes
			// "period_1_5_ms"; any other text, such as "1" or "5.0", is written unchanged.
			if ("0.5".Equals(updateRate))
			{
				updateRate = "period_500_us";
			}
			else if ("1.0".Equals(updateRate))
			{
				updateRate = "period_1_ms";
			}
			else if ("1.5".Equals(updateRate))
			{
				updateRate = "period_1_5_ms";
			}
			else if ("2.0".Equals(updateRate))
			{
				updateRate = "period_2_ms";
			}
			else if ("2.5".Equals(updateRate))
			{
				updateRate = "period_2_5_ms";
			}
			else if ("3.0".Equals(updateRate))
			{
				updateRate = "period_3_ms";
			}
			else if ("3.5".Equals(updateRate))
			{
				updateRate = "period_3_5_ms";
			}
			else if ("4.0".Equals(updateRate))
			{
				updateRate = "period_4_ms";
			}
      mlinkCommCycleNode.InnerText = updateRate;
    }
    
    /// <summary>
    /// Writes the JL080 node.
    /// </summary>
    /// <param name="retries">Retries.</param>
    protected override void WriteJL080(int retries)
    {
      // Any earlier JL080 is removed so only one remains, and an empty JL080 becomes the first
      // child of mlink. A missing servoNet/mlink throws on the next line.
      XmlNode mlinkNode = xmlDocument_.SelectSingleNode("servoNet/mlink");
      XmlNode oldJL080 = mlinkNode.SelectSingleNode("JL080");
      if (oldJL080 != null)
      {
        mlinkNode.RemoveChild(oldJL080);
      }

      XmlNode firstNode = mlinkNode.FirstChild;
      if (firstNode == null)
      {
        oldJL080 = mlinkNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "JL080", ""));
      }
      else
      {      
        oldJL080 = mlinkNode.InsertBefore(xmlDocument_.CreateNode(XmlNodeType.Element, "JL080", ""), firstNode);
      }
    }
    
    
    /// <summary>
    /// Writes the work task.
    /// </summary>
    protected override void WriteWorkTask()
    {
  
      // The same remove-then-insert keeps a single workTask. It goes after JL080 if present, else
      // first, e.g. children JL080, axis become JL080, workTask, axis.
      XmlNode mlinkNode = xmlDocument_.SelectSingleNode("servoNet/mlink");
      XmlNode workTaskNode = mlinkNode.SelectSingleNode("workTask");
      if (workTaskNode != null)   // old work task exists
      {
        mlinkNode.RemoveChild(workTaskNode);
      }
      XmlNode firstNode = mlinkNode.FirstChild;
      XmlNode oldNode = mlinkNode.SelectSingleNode("JL080");
      if (firstNode == null)
      {
        workTaskNode = mlinkNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "workTask", ""));
      }
        else
      {
        if (oldNode == null)
        {
              workTaskNode = mlinkNode.InsertBefore(xmlDocument_.CreateNode(XmlNodeType.Element, "workTask", ""), firstNode);
        }
        else
         {
                workTaskNode = mlinkNode.InsertAfter(xmlDocument_.CreateNode(XmlNodeType.Element, "workTask", ""), oldNode);
         }
     }
      // Fixed task settings, written as decimal text under the new workTask element.
      int headPrio = 48;
      int queue = 128;
      workTaskNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "name", "")).InnerText = "tMLinkWrkQ";
      workTaskNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "priority", "")).InnerText = headPrio.ToString();
      workTaskNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "eventQueueSize", "")).InnerText = queue.ToString();
    }
  }
}
