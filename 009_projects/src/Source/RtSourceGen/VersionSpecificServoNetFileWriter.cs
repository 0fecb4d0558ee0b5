using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Class to write a ServoNet file that carries a version tag.
  /// </summary>
  public class VersionSpecificServoNetFileWriter : BasicServoNetFileWriter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VersionSpecificServoNetFileWriter"/> class.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public VersionSpecificServoNetFileWriter(string fileName) : base(fileName)
    {
      version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.XmlVersionTagSupported);
    }

    /// <summary>
    /// Writes the document and adds the version tag.
    /// </summary>
    /// <param name="node">The root node.</param>
    protected override void WriteDocument(DeviceNode node)
    {
      base.WriteDocument(node);
      ConfigFileUtilities.AddVersion(xmlDocument_, "servoNet", version_);
    }
  }
}
