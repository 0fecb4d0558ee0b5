/*
 * Writes device data from a node tree into a loaded task file and saves it as UTF-8 without a
 * byte-order mark; NullTaskFileWriter makes both steps do nothing, though its constructor still
 * loads emptyFile and throws if it cannot.
 */
using System.Text;
using Ixbeza.IEC61131.NetworkModel;
using System.IO;

namespace Ixbeza.IEC61131.MelneNoProject
{
	public abstract class TaskFileWriter : ConfigFileAccessor, IConfigFileWriter
	{
		public TaskFileWriter(string fileName) : base(fileName, false){ }

		public virtual void SaveDocument(DeviceNode node, string newFileName)
		{
			WriteDeviceList(node);

			StreamWriter sw = new StreamWriter(newFileName, false, new System.Text.UTF8Encoding(false));
			xmlDocument_.Save(sw);
			sw.Close();
		}

		public abstract void WriteDeviceList(DeviceNode node);
	}

	public class NullTaskFileWriter : TaskFileWriter
	{
		public NullTaskFileWriter(string emptyFile) : base(emptyFile) { }

		public override void WriteDeviceList(DeviceNode node) { }

		public override void SaveDocument(DeviceNode node, string newFileName) { }
	}
}
