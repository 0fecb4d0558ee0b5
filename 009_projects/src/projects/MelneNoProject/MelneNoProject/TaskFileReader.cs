/*
 * Abstract task file reader returning device data, plus a null variant that always returns an
 * empty list; the null variant still loads emptyFile, so that file must exist and hold valid XML.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class TaskFileReader : ConfigFileAccessor
    {
        public TaskFileReader(string fileName) : base(fileName, false) { }

        public abstract List<DeviceData> ReadTaskInfo();
    }

    public class NullTaskFileReader : TaskFileReader
    {
        public NullTaskFileReader(string emptyFile) : base(emptyFile) { }

        public override List<DeviceData> ReadTaskInfo() 
        {
            return new List<DeviceData>();
        }
    }
}
