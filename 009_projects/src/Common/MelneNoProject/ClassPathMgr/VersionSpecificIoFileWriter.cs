/*
 * An I/O file writer that writes the same content as BasicIoFileWriter, then tags the document
 * under "io" with the firmware version that added XML version tags.
 */
using System;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Version specification for function keys & production string properties.
    /// </summary>
    public class VersionSpecificIoFileWriter : BasicIoFileWriter
    {
        public VersionSpecificIoFileWriter(string fileName) :
            base(fileName)
        {
            version_ = IdeUtil.ProductVersionFactory.GetProductVersion(IdeUtil.VersionNumbers.Firmware.XmlVersionTagSupported);
        }

        protected override void WriteDocument(NetworkModel.DeviceNode node)
        {
            base.WriteDocument(node);
            // Runs after the base write so the tag is added to the finished document.
            ConfigFileUtilities.AddVersion(xmlDocument_, "io", version_);
        }
    }
}
