using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Basic Pn file reader.
  /// </summary>
  public class BasicPnFileReader : PnFileReader
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BasicPnFileReader"/> class.
    /// </summary>
    /// <param name="fileName">File name.</param>
    /// <param name="axisName">Name of axis.</param>
    public BasicPnFileReader(string fileName, string axisName) : base(fileName) 
    {
      version_ = Ixbeza.IEC61131.IdeUtil.ProductVersionFactory.GetProductVersion(Ixbeza.IEC61131.IdeUtil.VersionNumbers.Firmware.OldestSupported);
      axisName_ = axisName;
    }

    /// <summary>
    /// Reads the Pns.
    /// </summary>
    /// <returns>The pns.</returns>
    public override List<AxisPnData> ReadPns()
    {
      try
      {
        XmlDocument doc = new XmlDocument();
        string filePath = ConfigFileUtilities.GetAxisFileName(axisName_, directory_);
        if (File.Exists(filePath) == true)
        {
          doc.Load(filePath);
          XmlNode pnNode = doc.SelectSingleNode("descendant::driveParameters");
          List<AxisPnData> dataList = new List<AxisPnData>();
          if (pnNode != null)
          {
            ulong pn = 0;
            ulong val = 0;
            foreach (XmlNode param in pnNode.ChildNodes)
            {
              pn = Convert.ToUInt64(param.SelectSingleNode("pn").InnerText);
              val = Convert.ToUInt64(ReadPnValue(param));
              dataList.Add(new AxisPnData(pn, val, axisName_));
            }
          }
          return dataList;
        }
      }
      catch
      {
        // ignoring PN data read errors.
      }
      return new List<AxisPnData>();
    }
    
    /// <summary>
    /// Reads the pn value.
    /// </summary>
    /// <returns>The pn value.</returns>
    /// <param name="paramNode">Parameter node.</param>
    private string ReadPnValue(XmlNode paramNode)
    {
      try
      {
        return paramNode.SelectSingleNode("value").InnerText;
      }
      catch
      {
        return paramNode.SelectSingleNode("val").InnerText;
      }
    }
  }
}
