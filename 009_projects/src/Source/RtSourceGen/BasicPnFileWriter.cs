using System;
using System.Collections.Generic;
using System.IO;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;
using System.Xml;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Basic Pn file writer.
  /// </summary>
  public class BasicPnFileWriter : PnFileWriter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Ixbeza.IEC61131.MelneNoProject.BasicPnFileWriter"/> class.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public BasicPnFileWriter(string fileName) : base(fileName)
    {
      version_ = Ixbeza.IEC61131.IdeUtil.ProductVersionFactory.GetProductVersion(Ixbeza.IEC61131.IdeUtil.VersionNumbers.Firmware.OldestSupported);
    }
    
    /// <summary>
    /// Writes the drive info.
    /// </summary>
    /// <returns>The drive info.</returns>
    /// <param name="node">Node.</param>
    protected override XmlNode WriteDriveInfo(DeviceNode node)
    {
      XmlNode driveNode = xmlDocument_.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "drive", ""));
      string modelNumber = convertToControllerAmplifierModel(node.GetInstanceParameterAsString(ParameterNumbers.AmplifierModel));

      driveNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "modelNumber", "")).InnerText = modelNumber;
      driveNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "linear", "")).InnerText = node.GetInstanceParameterAsString(ParameterNumbers.DriveType).Equals("1").ToString().ToLower();
      driveNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "minFirmwareVersion", "")).InnerText = GetServoMinFirmwareVersion(node.NodePart.PartNumber);
      return driveNode;
      
    }
    
    /// <summary>
    /// Gets the servo minimum firmware version.
    /// </summary>
    /// <returns>The servo minimum firmware version.</returns>
    /// <param name="partNum">Part number.</param>
    protected string GetServoMinFirmwareVersion(string partNum)
    {
       if (partNum.ToLower().Contains("sgdh"))
         {
           return "0x32";
         }
      return "0x00";
    }

    /// <summary>
    /// Writes the Pns.
    /// </summary>
    /// <param name="node">Node.</param>
    /// <param name="driveNode">Drive node.</param>
    protected override void WritePns(DeviceNode node, XmlNode driveNode)
    {
        XmlNode driveParamNode = driveNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "driveParameters", ""));
  
        IEnumerator<IDeviceInstanceParameter> pnIterator = node.PnIterator();
        while(pnIterator.MoveNext())
        {
          XmlNode paramNode = driveParamNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "param", ""));
          paramNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "pn", "")).InnerText = pnIterator.Current.DeviceParameter.ParameterId.ToString();
          paramNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "value", "")).InnerText = pnIterator.Current.ParameterValue.ToString();
          XmlNode type = paramNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "type", ""));
          if (pnIterator.Current.DeviceParameter.Size == 32)
          {
            type.InnerText = "uint32"; 
          }
          else
          {
            type.InnerText = "uint16";
          }
        }
    }
    
    /// <summary>
    /// Converts to controller amplifier model.
    /// </summary>
    /// <returns>The controller amplifier model.</returns>
    /// <param name="dbAmplifierModel">Db amplifier model.</param>
    private string convertToControllerAmplifierModel(string dbAmplifierModel)
    {
      dbAmplifierModel = dbAmplifierModel.Replace('*', '#');
      int dbModelLength = dbAmplifierModel.Length;
      
      // anything with a + at the end belongs to the mp3000 and not the drive
      if (dbModelLength > 1 && dbAmplifierModel[dbModelLength - 1] == '+')
      {
        dbAmplifierModel = dbAmplifierModel.Substring(0, dbModelLength - 1);
      }
      return dbAmplifierModel;
    }
  }
}
