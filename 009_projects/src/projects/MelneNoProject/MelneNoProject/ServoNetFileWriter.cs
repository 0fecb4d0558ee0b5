/*
 * Updates an existing servo network file: SaveDocument runs the subclass's WriteDocument on the
 * loaded XML, then saves it to newFileName as UTF-8 without a byte-order mark; the other hooks
 * write the communication cycle, the JL080 retries value and the work task.
 */
using System.Text;
using Ixbeza.IEC61131.NetworkModel;
using System.IO;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class ServoNetFileWriter : ConfigFileAccessor, IConfigFileWriter
    {
        public ServoNetFileWriter(string fileName) : base(fileName, false) { }

        public void SaveDocument(DeviceNode node, string newFileName)
        {
            WriteDocument(node);
            StreamWriter sw = new StreamWriter(newFileName, false, new System.Text.UTF8Encoding(false));
            xmlDocument_.Save(sw);
            sw.Close();
        }

        protected abstract void WriteDocument(DeviceNode node);
        protected abstract void WriteMlinkCommCycle(string updateRate);
        protected abstract void WriteJL080(int retries);
        protected abstract void WriteWorkTask();
    }
}
