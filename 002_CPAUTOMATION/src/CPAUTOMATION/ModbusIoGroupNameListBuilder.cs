/*
 * Turns the Modbus data blocks of a device node into io group names. Each name is "I" or "O",
 * chosen by the block's function code direction, followed by the block's IoGroup.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;


namespace Ixbeza.IEC61131.Automation
{
    //<summary>
    //For building lists from ModbusTcp devices.
    //</summary>
    public class ModbusIoGroupNameListBuilder : IIoGroupNameListBuilder
    {
        public List<string> GetIoGroups(DeviceNode node)
        {
            IEnumerator<ModbusDataBlock> blockList = node.Io.GetDataBlocks();

            // Stays true until the first input block is seen.
            bool found_in = true;

            List<string> list = new List<string>();
            while (blockList.MoveNext())
            {
                if (blockList.Current.FunctionCode.Input)
                {
                    list.Add("I" + blockList.Current.IoGroup);
                    found_in = false;
                }
                else
                {
                    list.Add("O" + blockList.Current.IoGroup);
                }
            }
            if (found_in && list.Count > 0)
            {
                // When there are blocks but none of them is an input, an input name is added that
                // reuses the first output's group, so "O3" adds "I3".
                list.Add("I" + list[0].Substring(1, list[0].Length - 1));
            }
            return list;
        }
    }
}
