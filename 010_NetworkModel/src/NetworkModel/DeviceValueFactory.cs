/*
 * Picks the IDeviceValue implementation for a parameter. A non-null MechatrolinkSwitch takes
 * priority over DataType. Otherwise DataType is matched exactly and case-sensitively against
 * "byte", "double", "int" and "char".
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    static class DeviceValueFactory
    {
        public static IDeviceValue GetDeviceValue(IParameter parameter, IInstanceDigit[] digits)
        {
            if (parameter.MechatrolinkSwitch != null)
            {
                return new SwitchDeviceValue(digits, parameter.RequiredValue, parameter.RequiredValueMask, parameter.DefaultValue);
            }
            else if (parameter.DataType.Equals("byte"))
            {
                return new ByteDeviceValue(parameter.Size, parameter.RequiredValue, parameter.DefaultValue);
            }
            else if (parameter.DataType.Equals("double"))
            {
                return new LRealDeviceValue(parameter.RequiredValue, parameter.DefaultValue);
            }
            else if (parameter.DataType.Equals("int"))
            {
                return new ComboSelectionDeviceValue(parameter.RequiredValue, parameter.DefaultValue);
            }
            else if (parameter.DataType.Equals("char"))
            {
                return new StringDeviceValue(parameter.RequiredValue, parameter.DefaultValue);
            }
            // Any other data type, including different casing such as "Double", yields null, so
            // callers must handle null.
            return null;
        }
    }
}
