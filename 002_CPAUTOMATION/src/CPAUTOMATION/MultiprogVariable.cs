/*
 * Describes one Multiprog variable: its name, IEC type, access type text, byte and bit offset
 * inside its io group, address type letter and description. MultiprogVariableFactory builds these.
 * The values are set only in the constructor and are read through getters.
 */
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.Automation
{
    //<summary>
    //Currently this will be used to create multiprog variables to use in Multiprog Master.
    //</summary>
    public class MultiprogVariable
    {
        #region Member Variables

        string variableName_;
        string variableType_;
		/// <summary>
		/// In MultiprogVariableFactory this holds the text of an AdeIoGroupAccessType value, such
		/// as adeIgatInput, and not a list of groups.
		/// </summary>
		string ioGroups_;
		/// <summary>
		/// Together with bitOffSet_ this locates a point inside the io group. For a digital point
		/// 10 in a block with WordIndex 0, the factory gives byte 1, bit 2.
		/// </summary>
		int byteOffSet_;
		int bitOffSet_;
		/// <summary>
		/// In the factory this is "X" for BOOL variables and "L" for LREAL variables.
		/// </summary>
		string dataAddressType_;
		string description_;
		 
        #endregion Member Variables

        #region Constructors

        public MultiprogVariable(string variableName, 
                                 string variableType, 
                                 string ioGroups, 
                                 int byteOffSet, 
                                 int bitOffSet, 
                                 string dataAddressType, 
                                 string description)
        {
            variableName_ = variableName;
            variableType_ = variableType;
			ioGroups_ = ioGroups;
			byteOffSet_ = byteOffSet;
			bitOffSet_ = bitOffSet;
			dataAddressType_ = dataAddressType;
			description_ = description;
        }

        #endregion Constructors

        #region Properties

        public string VariableName
        {
            get { return variableName_; }
        }

        public string VariableType
        {
            get { return variableType_; }
        }

		public string IoGroups
		{
            get { return ioGroups_; }
		}
		
		public int ByteOffSet
		{
            get { return byteOffSet_; }
		}
		
		public int BitOffSet
		{
            get { return bitOffSet_; }
		}

        public string DataAddressType
        {
            get { return dataAddressType_; }
        }

        public string Description
        {
            get { return description_; }
        }
		
        #endregion Properties
    }
}
