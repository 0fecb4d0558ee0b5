/*
 * Holds, for one Multiprog I/O group access type, how many digital and analog bytes are to be
 * checked. CreateIoGroupData fills these from either the input or the output sizes of a part,
 * chosen by the access type; the properties let callers read or change them afterwards.
 */
using System.Windows.Forms;

using Ixbeza.IEC61131.IdeUtil;

using ADELib;

namespace Ixbeza.IEC61131.Automation
{
    public class MultiprogIoTypeData
    {
        #region Member Variables

        AdeIoGroupAccessType groupAccessType_;
        
        int byteCountToCheck_;
        int analogByteCountToCheck_;
        
        #endregion Member Variables

        #region Static Methods

        public static MultiprogIoTypeData CreateIoGroupData(AdeIoGroupAccessType type, PartIoSizes sizes)
        {
            MultiprogIoTypeData data = new MultiprogIoTypeData();
            data.GroupAccessType = type;
            // Input takes Inputs and AnalogInputs, and output takes Outputs and AnalogOutputs. For
            // any other access type, ByteCountToCheck is set to 0 and AnalogByteCountToCheck keeps
            // the int default of 0.
            if(type == AdeIoGroupAccessType.adeIgatInput)
            {
                data.ByteCountToCheck = sizes.Inputs;
                data.AnalogByteCountToCheck = sizes.AnalogInputs;
            }
            else if(type == AdeIoGroupAccessType.adeIgatOutput)
            {
                data.ByteCountToCheck = sizes.Outputs;
                data.AnalogByteCountToCheck = sizes.AnalogOutputs;
            }
            else
            {
                data.ByteCountToCheck = 0;
            }
            return data;
        }

        #endregion Static Methods

        #region Properties

        public AdeIoGroupAccessType GroupAccessType
        {
            get { return groupAccessType_; }
            set { groupAccessType_ = value; }
        }

        public int ByteCountToCheck
        {
            get { return byteCountToCheck_; }
            set { byteCountToCheck_ = value; }
        }

        public int AnalogByteCountToCheck
        {
            get { return analogByteCountToCheck_; }
            set { analogByteCountToCheck_ = value; }
        }
        
        #endregion Properties
    }
}
