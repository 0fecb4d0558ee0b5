/*
 * Updates an existing hardware configuration file, which is loaded at construction. SaveDocument
 * lets the subclass's WriteDocument edit the in-memory XML from a device node tree, then writes
 * the whole document to newFileName as UTF-8 without a byte-order mark, overwriting any file
 * there. The abstract hooks split that edit into servo, I/O node, card and node-removal steps.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
	public abstract class HardwareFileWriter : ConfigFileAccessor, IConfigFileWriter
	{
		public HardwareFileWriter(string fileName) : base(fileName, false){ }

		public void SaveDocument(DeviceNode node, string newFileName)
		{
            WriteDocument(node);
            StreamWriter sw = new StreamWriter(newFileName, false, new System.Text.UTF8Encoding(false));
            xmlDocument_.Save(sw);
            sw.Close();
		}

		protected abstract void WriteDocument(DeviceNode node);
		
        protected abstract void WriteServoNodes(DeviceNode mlinkNode, System.Xml.XmlNode servoNetNode);

		protected abstract void RemoveNonExistentNodesFromFile(System.Xml.XmlNode servoNetNode, string node, List<DeviceNode> nodes);
		
        protected abstract void WriteMLinkIONodes(DeviceNode mlinkNode, System.Xml.XmlNode servoNetNode);

		protected abstract void WriteCardNodes(List<DeviceNode> list, System.Xml.XmlNode node);
	}
}
