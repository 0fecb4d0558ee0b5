using System;
using Ixbeza.IEC61131.NetworkModel;


namespace Ixbeza.IEC61131.Automation
{
    //<summary>
    //A strategy factory for building io group name lists.
    //</summary>
    public static class IoGroupNameListBuilderFactory
    {
        public static IIoGroupNameListBuilder GetBuilder(DeviceNode node)
        {
            // Custom instances
            if (node.NodePart.DeviceType.Equals("EIPDevice"))
            {
                return new EipIoGroupNameListBuilder();
            }

            //ModbusTcp devices!!!!
            if (node.NodePart.DeviceType.Equals("ModBusTCP"))
            {
                return new ModbusIoGroupNameListBuilder();
            }

            // Everyone else is in the parts library
            return new GeneralIoGroupNameListBuilder();            
        }
    }
}
