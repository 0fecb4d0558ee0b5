/*
 * Describes an io driver setup: a driver name, a unique id and up to four integer parameters. Each
 * constructor fills the parameters from the first onward and leaves the rest at zero. After
 * construction, only the first parameter can be changed, through SetParameterOne. Equals and
 * GetHashCode both use all six values.
 */
using System;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.Automation
{
    //<summary>
    //Basic information needed to build io group for non-EIP and ModbusTcp devices.
    //This can have up to four parameters required combining to a 128 bit configuration.
    //</summary>
    public class ProConOsData
    {
        #region Protected Attributes

        protected string driverName_;
        protected string uniqueId_;

        /// <summary>
        /// Parameters that a shorter constructor does not set stay zero, and that zero still takes
        /// part in Equals and GetHashCode.
        /// </summary>
        protected int parameterOne_;
        protected int parameterTwo_;
        protected int parameterThree_;
        protected int parameterFour_;

        #endregion Protected Attributes

        #region Constructors

        public ProConOsData(string driverName, string uniqueId, int parameter1)
        {
            InitializeMinimalData(driverName,  uniqueId, parameter1);
        }

        public ProConOsData(string driverName, string uniqueId, int parameter1, int parameter2)
        {
            InitializeMinimalData(driverName, uniqueId, parameter1);
            parameterTwo_ = parameter2;
        }

        public ProConOsData(string driverName, string uniqueId, int parameter1, int parameter2, int parameter3)
        {
            InitializeMinimalData(driverName, uniqueId, parameter1);
            parameterTwo_ = parameter2;
            parameterThree_ = parameter3;
        }

        public ProConOsData(string driverName, string uniqueId, int parameter1, int parameter2, int parameter3, int parameter4)
        {
            InitializeMinimalData(driverName, uniqueId, parameter1);
            parameterTwo_ = parameter2;
            parameterThree_ = parameter3;
            parameterFour_ = parameter4;
        }

        #endregion Constructors

        #region Public Properties

        public string DriverName
        {
            get { return driverName_; }
        }

        public string UniqueId
        {
            get { return uniqueId_; }
        }

        public int ParameterOne
        {
            get { return parameterOne_; }
        }

        public int ParameterTwo
        {
            get { return parameterTwo_; }
        }

        public int ParameterThree
        {
            get { return parameterThree_; }
        }

        public int ParameterFour
        {
            get { return parameterFour_; }
        }

        #endregion Public Properties

        #region Public Methods

        public void SetParameterOne(int value)
        {
            parameterOne_ = value;
        }

        #endregion Public Methods

        #region Helper Methods

        /// <summary>
        /// Every constructor calls this first to set the three values each instance needs.
        /// </summary>
        protected void InitializeMinimalData(string driverName, string uniqueId, int parameter1)
        {
            driverName_ = driverName;
            uniqueId_ = uniqueId;
            parameterOne_ = parameter1;
        }

        #endregion Helper Methods

        #region Overridden Methods

        public override bool Equals(Object obj)
        {
            ProConOsData newData = (ProConOsData)obj;   // throws exception if cast fails. should never happen.
            // Compares all six values. DriverName and UniqueId use string Equals, which is
            // case-sensitive.
            return (newData.DriverName.Equals(driverName_) && newData.UniqueId.Equals(uniqueId_) && newData.ParameterOne.Equals(parameterOne_) && newData.ParameterTwo.Equals(parameterTwo_) && newData.ParameterThree.Equals(parameterThree_) && newData.ParameterFour.Equals(parameterFour_));
        }

        public override int GetHashCode()
        {
            int hash = 29;
            // Each of the six hashes is multiplied by 17 and added to 29, and overflow wraps in
            // the default unchecked context. Because addition does not depend on order, swapping
            // the values of two parameters gives the same hash, and Equals still tells the two
            // objects apart.
            hash += 17 * driverName_.GetHashCode() + 17 * uniqueId_.GetHashCode() + 17 * parameterOne_.GetHashCode() + 17 * parameterTwo_.GetHashCode() + 17 * parameterThree_.GetHashCode() + 17 * parameterFour_.GetHashCode();
            return hash;
        }

        #endregion Overridden Methods
    }
}
