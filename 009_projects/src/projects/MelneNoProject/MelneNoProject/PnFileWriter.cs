/*
 * Builds a Pn file from scratch: the base constructor deletes any existing file and starts an
 * empty document, WriteDocument adds drive information and hands the returned drive node to
 * WritePns, and SaveDocument writes the result to newFileName as UTF-8 without a byte-order mark.
 */
using System.Text;
using Ixbeza.IEC61131.NetworkModel;
using System.Xml;
using System.IO;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class PnFileWriter : ConfigFileAccessor, IConfigFileWriter
    {
        public PnFileWriter(string fileName) : base(fileName, true) { }

        public void SaveDocument(DeviceNode node, string newFileName)
        {
            WriteDocument(node);
            StreamWriter sw = new StreamWriter(newFileName, false, new System.Text.UTF8Encoding(false));
            xmlDocument_.Save(sw);
            sw.Close();
        }

        protected virtual void WriteDocument(DeviceNode node)
        {
            XmlNode driveNode = WriteDriveInfo(node);
            WritePns(node, driveNode);
        }

        protected abstract XmlNode WriteDriveInfo(DeviceNode node);

        protected abstract void WritePns(DeviceNode node, XmlNode driveNode);
    }
}
