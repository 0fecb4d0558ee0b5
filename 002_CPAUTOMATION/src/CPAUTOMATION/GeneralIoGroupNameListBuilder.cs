/*
 * Builds io group names for a device node from the input data and then the output data that
 * ProConOsDataFactory returns for it, with one name for each data entry.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;


namespace Ixbeza.IEC61131.Automation
{
    //<summary>
    //Builds io group lists for everything except non-linked EIP and ModbusTcp devices.
    //</summary>
    public class GeneralIoGroupNameListBuilder : IIoGroupNameListBuilder
    {
        public List<string> GetIoGroups(DeviceNode node)
        {
            List<string> list = new List<string>();

            List<ProConOsData> inputs = ProConOsDataFactory.GetData(node, true);
            foreach (ProConOsData data in inputs)
            {
                // Each input name is "I" followed by the entry's UniqueId, so a UniqueId of "12"
                // gives "I12".
                list.Add("I" + data.UniqueId);
            }

            List<ProConOsData> outputs = ProConOsDataFactory.GetData(node, false);
            foreach (ProConOsData data in outputs)
            {
                // Outputs are added after all inputs, so input names come first in the returned
                // list.
                list.Add("O" + data.UniqueId);
            }
            return list;
        }
    }
}
