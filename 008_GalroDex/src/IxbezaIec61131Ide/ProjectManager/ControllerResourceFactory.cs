using System;
using System.Collections.Generic;
using ADELib;
using Ixbeza.IEC61131.RemoteProject;

namespace GalroDex
{
    /// <summary>
    /// Builds the controller resource descriptors of the active project.
    /// </summary>
    public static class ControllerResourceFactory
    {
        #region External Methods

        /// <summary>
        /// Returns one descriptor per resource of the active project, with 1-based indices
        /// and the resource directory &lt;project&gt;\C\&lt;configuration&gt;\R\&lt;resource&gt;.
        /// </summary>
        /// <param name="application">The ADE application</param>
        public static List<IControllerResource> GetControllerResources(ADELib.Application application)
        {
            List<IControllerResource> resources = new List<IControllerResource>();
            string projectPath = application.ActiveProject.FullName;

            int configurationIndex = 0;
            foreach (Configuration configuration in application.ActiveProject.Hardware.Configurations)
            {
                configurationIndex++;
                int resourceIndex = 0;
                foreach (Resource resource in configuration.Resources)
                {
                    resourceIndex++;
                    string directory = projectPath + "\\C\\" + configuration.Name + "\\R\\" + resource.Name;
                    resources.Add(new ControllerResource(configuration.Name, resource.Name, configurationIndex, resourceIndex, directory));
                }
            }

            return resources;
        }

        #endregion
    }
}
