using System.Collections.Generic;
using System.Xml;

using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// A version specific axis file writer.
    /// </summary>
    public class VersionSpecificAxisFileWriter : BasicAxisFileWriter
    {
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="fileName">The file to read from.</param>
        /// <param name="readAxisList">The axis files to read for the data.</param>
        public VersionSpecificAxisFileWriter(string fileName, List<string> readAxisList)
            : base(fileName, readAxisList)
        {
            // This runs after the base constructor, so this version replaces any value the base
            // set, and it is the one that WriteDocument adds.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.XmlVersionTagSupported);
        }

        /// <summary>
        /// Writes the document.
        /// </summary>
        /// <param name="node">The root node.</param>
        protected override void WriteDocument(DeviceNode node)
        {
            // The base builds the document first. The version is then added under the axisInfo
            // element name, so it is not part of the document until the base call has finished.
            base.WriteDocument(node);
            ConfigFileUtilities.AddVersion(xmlDocument_, "axisInfo", version_);
        }

        /// <summary>
        /// Writes the VFF file.
        /// </summary>
        /// <param name="axisNode">The axis node.</param>
        /// <param name="xmlAxisNode">The xml axis node.</param>
        protected override void WriteVFF(DeviceNode axisNode, XmlNode xmlAxisNode)
        {
        }
    }
}
