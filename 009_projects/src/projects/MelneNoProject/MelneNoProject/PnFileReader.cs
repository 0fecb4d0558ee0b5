/*
 * Abstract reader producing axis Pn records from a loaded file; AxisName is write-only and just
 * stores the value for subclasses.
 */
using System.Collections.Generic;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class PnFileReader : ConfigFileAccessor
    {
        protected string axisName_;

        public PnFileReader(string fileName) : base(fileName, false) { }

        public abstract List<AxisPnData> ReadPns();

        public string AxisName
        {
            set { axisName_ = value; }
        }
    }
}
