/*
 * Builds the I/O group names for an EIP adapter device. It scans the device's assembly instances
 * and prefixes its EipIoGroup with "I" and/or "O".
 */
using System.Collections.Generic;
using System;

using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// For building lists from EIP adapter devices
    /// </summary>
    public class EipIoGroupNameListBuilder : IIoGroupNameListBuilder
    {
        public List<string> GetIoGroups(DeviceNode node)
        {
            IEnumerator<EipAssemblyInstance> instances = node.Io.GetAssemblyInstances();
            bool found_in = false;
            bool found_out = false;

            while (instances.MoveNext())
            {
                // An Output assembly sets found_in as well as found_out. A device with only output
                // assemblies therefore still gets the "I" name.
                if (instances.Current.AssemblyType.Equals(AutomationInfoStrings.Input) ||
                    instances.Current.AssemblyType.Equals(AutomationInfoStrings.Output))
                {
                    found_in = true;
                }
                if (instances.Current.AssemblyType.Equals(AutomationInfoStrings.Output))
                {
                    found_out = true;
                }
            }

            // The input name goes before the output name, and no matching assembly gives an empty
            // list. For example, group 3 with one Output assembly gives "I3" then "O3".
            List<string> list = new List<string>();
            if (found_in)
            {
                list.Add("I" + node.Io.EipIoGroup);
            }
            if (found_out)
            {
                list.Add("O" + node.Io.EipIoGroup);
            }
            return list;
        }
    }
}
