/*
 * Supplies a minimal parameter object for drive parameter writes: it serves as both the device
 * instance parameter and its own definition, and holds only an id, a size and a current value.
 * Members in the final region return fixed values, so anything that reads them gets null, zero or
 * false.
 */
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.Examples.Online
{
    /// <summary>
    /// One drive parameter (PN) with its value, as <c>PnManager.WriteParam</c> reads it; the rest of the device model is not needed here.
    /// </summary>
    public class PnParameter : IDeviceInstanceParameter, IParameter
    {
        readonly ulong id_;
        readonly int size_;
        object value_;

        public PnParameter(ulong id, int size, object value)
        {
            id_ = id;
            size_ = size;
            value_ = value;
        }

        /// <summary>
        /// Returns itself, so a caller going from the instance to its definition reaches the same
        /// id, size and value.
        /// </summary>
        public IParameter DeviceParameter { get { return this; } }
        public object ParameterValue { get { return value_; } }
        public void SetValue(object val) { value_ = val; }
        /// <summary>
        /// Replaces the value with a boxed ulong, so a value first given as an int becomes a ulong
        /// from here on.
        /// </summary>
        public void SetFromAxisValue(ulong val) { value_ = val; }
        public ulong ParameterId { get { return id_; } }
        public int Size { get { return size_; } }
        /// <summary>
        /// Formats the id as uppercase hex with at least three digits: id 256 gives "Pn100" and id
        /// 10 gives "Pn00A".
        /// </summary>
        public string PropertyNumber { get { return "Pn" + id_.ToString("X3"); } }
        public bool IsPn { get { return true; } }

        #region not used by the PN managers
        /// <summary>
        /// Every instance compares equal to any object.
        /// </summary>
        public int CompareTo(object obj) { return 0; }
        public IInstanceDigit[] Digits { get { return null; } }
        public IInstanceDigit GetDigit(int digitId) { return null; }
        public DeviceNode OwnerNode { get { return null; } }
        /// <summary>
        /// Handlers are accepted and dropped, so the event never fires.
        /// </summary>
        public event ParameterValueChangedEventHandler ParameterValueChanged { add { } remove { } }
        public IDeviceValue ProjectValue { get { return null; } }
        public IUserUnit Units { get { return null; } }
        public bool IsSetToDefault() { return false; }
        public ControlType CtrlType { get { return default(ControlType); } }
        public string DataType { get { return null; } }
        public string DefaultValue { get { return null; } }
        public string Description { get { return null; } }
        public string HelpString { get { return null; } }
        public ISwitch MechatrolinkSwitch { get { return null; } }
        public string MinimumFirmwareVersion { get { return null; } }
        /// <summary>
        /// Name and PropertyNumber return the same text.
        /// </summary>
        public string Name { get { return PropertyNumber; } }
        public string PartNumber { get { return null; } }
        public int RequireReadLevel { get { return 0; } }
        public bool RequiresPowerCycle { get { return false; } }
        public int RequireWriteLevel { get { return 0; } }
        public IRmiCall RmiGetCall { get { return null; } }
        public IRmiCall RmiSetPermanentCall { get { return null; } }
        public IRmiCall RmiSetTemporaryCall { get { return null; } }
        public IRange Range { get { return null; } }
        public int UnitType { get { return 0; } }
        public bool RequiredValue { get { return false; } }
        public ulong RequiredValueMask { get { return 0; } }
        public bool ReadBeforeForcing { get { return false; } }
        public string XmlFileName { get { return null; } }
        public string XPath { get { return null; } }
        public bool IsXmlFileParam { get { return false; } }
        #endregion
    }
}
