/*
 * Defines a read-only field of extra device data, giving its name, its value and the value's
 * runtime type.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    public interface IAdditionalDeviceField
    {
        Type DataType
        {
            get;
        }
        string Name
        {
            get;
        }
        object Value
        {
            get;
        }
    }
}
