using System.Text;
using System.Xml;
using System.IO;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Writes axis.xml files.
    /// </summary>
    public abstract class AxisFileWriter : ConfigFileAccessor,  IConfigFileWriter
    {
        /// <summary>
        /// Writes the document.
        /// </summary>
        /// <param name="node">The root node.</param>
        protected abstract void WriteDocument(DeviceNode node);

        /// <summary>
        /// Saves the counter feature to a file.
        /// </summary>
        /// <param name="node">The node to save.</param>
        /// <param name="axisListNode">The axis list.</param>
        protected abstract void SaveCounterNodes(DeviceNode node, XmlNode axisListNode);

        /// <summary>
        /// Saves the axes to a file.
        /// </summary>
        /// <param name="node">The node to save.</param>
        /// <param name="axisListNode">The axis list.</param>
        protected abstract void SaveAxisNodes(DeviceNode node, XmlNode axisListNode);

        /// <summary>
        /// Writes the VFF file.
        /// </summary>
        /// <param name="axisNode">The axis node.</param>
        /// <param name="xmlAxisNode">The xml axis node.</param>
        protected abstract void WriteVFF(DeviceNode axisNode, XmlNode xmlAxisNode);
        
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="fileName">The name of the file to save to.</param>
        public AxisFileWriter(string fileName) : base(fileName, false)
        {
        }

        /// <summary>
        /// Saves to the new file name.
        /// </summary>
        /// <param name="node">The node to save.</param>
        /// <param name="newFileName">The new name.</param>
        public void SaveDocument(DeviceNode node, string newFileName)
        {
            // WriteDocument must fill xmlDocument_ first, because the save below writes whatever
            // the document holds at that point.
            WriteDocument(node);

            // Passing false means no byte order mark is written, so the file starts directly with
            // the XML declaration or root element.
            UTF8Encoding encoding = new UTF8Encoding(false);

            // The false argument overwrites an existing file at newFileName instead of appending
            // to it.
            StreamWriter file = new StreamWriter(newFileName, false, encoding);
            xmlDocument_.Save(file);
            file.Close();
        }
    }
}
