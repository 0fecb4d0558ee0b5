using System;
using System.Collections;
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// Validator for task names. Depends on:
    /// ADE.
    /// </summary>
    static class TaskNameValidator
    {
        /// <summary>
        /// Check to see if all task names in the list of nodes 
        /// are in the list of tasks in the resource.
        /// </summary>
        /// <param name="app">The project.</param>
        /// <param name="nodes">List of device nodes.</param>
        /// <param name="configuration">Configuration id.</param>
        /// <param name="resource">Resource id.</param>
        public static List<DeviceNode> GetInvalidTasksForResource(
            ADELib.Application app, 
            List<DeviceNode> nodes,
            int configuration,
            int resource)
        {
            IEnumerator taskEnum = app.ActiveProject.Hardware.Configurations.Item(configuration).Resources.Item(resource).Tasks.GetEnumerator();
            List<string> taskNames = new List<string>();
            List<DeviceNode> badNodes = new List<DeviceNode>();

            while (taskEnum.MoveNext())
            {
                taskNames.Add(((ADELib.Task)taskEnum.Current).Name);
            }
            
            foreach (DeviceNode dev in nodes)
            {
                if (dev.Io.HasIo()
                    &&
                    !taskNames.Contains(dev.Io.Task)
                    &&
                    !(IdeConstants.BackgroundTask.Equals(dev.Io.Task)))
                {
                    badNodes.Add(dev);
                }
            }

            return badNodes;
        }
    }
}
