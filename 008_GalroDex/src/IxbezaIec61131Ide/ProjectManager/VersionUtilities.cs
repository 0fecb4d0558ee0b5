using System;
using System.Text;
using System.Net;
using System.IO;
using ADELib;
using System.Windows.Forms;
using Ixbeza.IEC61131.IdeUtil;
using System.Xml;
using Application = ADELib.Application;

namespace GalroDex
{
    public static class VersionUtilities
    {
        private const string fbLibBasePlcOpen_ = "PLCopenPlus";

        #region Controller and IDE Version Checks

        /// <summary>
        /// Returns true when the caller should halt: always on a major mismatch, or when the user
        /// cancels the minor-mismatch prompt. Returns false when major and minor both match or the
        /// user clicks OK.
        /// </summary>
        public static bool CheckControllerLibraryVersion(Application application, Resource resource)
        {
            //Return value
            string returnResult = null;

            //Collect the target and project version.
            string controllerVersion = GetOnlineControllerVersion(resource);
            string projectVersion = GetProjectFunctionLibraryVersion(application);

            ProductVersion cVersion = ProductVersionFactory.GetProductVersion(controllerVersion);
            ProductVersion pVersion = ProductVersionFactory.GetProductVersion(projectVersion);

            if (cVersion.MajorVersionNumber != pVersion.MajorVersionNumber)
            {
                returnResult = FormatVersionErrorMessage(ProjectManagerText.FbLibControllerMajorMismatch, projectVersion, controllerVersion);
                
                MessageBox.Show(returnResult, ProjectManagerText.FbLibControllerMismatchCaption);
                
                // A major mismatch offers only OK and always halts, unlike minor differences,
                // which the user may accept.
                return true;
            }

            /*
             * Controller is older than project
             * Minor number of project version is larger than
             * the minor number of the controller libraries
             */
            else if (pVersion.MinorVersionNumber > cVersion.MinorVersionNumber)
            {
                returnResult = ProjectManagerText.FbLibControllerMinorOlder;
            }
            else if (pVersion.MinorVersionNumber < cVersion.MinorVersionNumber)
            {
                returnResult = ProjectManagerText.FbLibControllerMinorNewer;
            }

            //Display the error message and halt if the user wishes
            if (returnResult != null)
            {
                returnResult = FormatVersionErrorMessage(returnResult, projectVersion, controllerVersion);
                DialogResult clicked = MessageBox.Show(returnResult, ProjectManagerText.FbLibControllerMismatchCaption, MessageBoxButtons.OKCancel);
                if (clicked == DialogResult.Cancel)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Produces the message, a blank line, then one "&lt;label&gt;: &lt;version&gt;" line each
        /// for the project and the controller. For example: message, blank line,
        /// "&lt;ProjectVersion&gt;: 3.4", "&lt;ControllerVersion&gt;: 3.2".
        /// </summary>
        private static string FormatVersionErrorMessage(string message, string projectVersion, string controllerVersion)
        {
            return string.Format("{0}\n\n{1}: {2}\n{3}: {4}", message, ProjectManagerText.ProjectVersion, projectVersion, ProjectManagerText.ControllerVersion, controllerVersion);
        }

        /// <summary>
        /// Checks the project function library version against the IDE library version
        /// </summary>
        /// <param name="application"></param>
        /// <returns>true if the IDE has no newer library than the project</returns>
        public static bool CheckIdeLibraryVersion(Application application)
        {
            //Collect the target and project version.
            string projectVersion = GetProjectFunctionLibraryVersion( application );
            string ideVersion = GetLatestFunctionLibraryVersion(application);

            ProductVersion pVersion = ProductVersionFactory.GetProductVersion(projectVersion);
            ProductVersion iVersion = ProductVersionFactory.GetProductVersion(ideVersion);

            //The project library is up to date if the IDE library is not newer
            if (iVersion.CompareTo(pVersion) <= 0)
            {
                return true;
            }
            
            return false;
        }

        #endregion

        #region Library Version Queries

        /// <summary>
        /// Returns the version of the controller function libraries
        /// </summary>
        /// <param name="resource">The ADELib.Resource object of the resource</param>
        /// <returns>A string in the form #.#</returns>
        private static string GetOnlineControllerVersion(Resource resource)
        {
            // The resource's IP address is read from its .set file, found at <resource
            // path>\<resource name>.set.
            string setFile = resource.Path + "\\" + resource.Name + ".set";
            IPAddress resIP = ResourceIP.GetResourceIP(setFile);

            // The controller URL template receives the IP address as its {0} argument.
            string restUri = string.Format(Locations.Controller.PlcOpenPlusXmlURL, resIP.ToString());
            return GetFunctionLibraryVersion(restUri);
        }

        /// <summary>
        /// Returns the version of a project's function libraries.
        /// </summary>
        /// <param name="application">ADELib.Application object of the project</param>
        /// <returns>A string in the form #.#</returns>
        private static string GetProjectFunctionLibraryVersion(Application application)
        {
            foreach (Library lib in application.ActiveProject.Libraries)
            {
                // Only the first library whose full name contains PLCopenPlus is read. Its
                // description is expected as PLCopenPlus.xml inside that library's folder.
                if (lib.FullName.Contains(fbLibBasePlcOpen_))
                {
                    string libUri = string.Format("{0}\\{1}.xml", lib.Path, fbLibBasePlcOpen_);
                    return GetFunctionLibraryVersion(libUri);
                }
            }

            // No PLCopenPlus library in the project gives an empty version string.
            return "";
        }

        /// <summary>
        /// Returns the latest version of the function libraries from the IDE's library folder
        /// to compare how up to date the currently used library is.
        /// </summary>
        /// <param name="application">Ade Application object</param>
        /// <returns>A string in the form #.#</returns>
        private static string GetLatestFunctionLibraryVersion(Application application)
        {
            string retString;

            // One unreadable subfolder or XML file lands in the catch and makes the whole scan
            // return "".
            try
            {
                // Starts at 0.0 so any parsed library version replaces it.
                ProductVersion maxVerFound = ProductVersionFactory.GetProductVersion("0.0");
                string pathBase = string.Format(@"{0}\PLC\FW_LIB\", application.Path);

                //Get a list of the directories under FW_LIB and check that out
                string[] verArray = System.IO.Directory.GetDirectories(pathBase);

                //Look for the highest version among the library object file versions
                foreach (string version in verArray)
                {
                    //Just get the PLCopenPlus version since that's all that's enovlved in compatibility checks
                    string libUri = string.Format(@"{0}\{1}.xml", version, fbLibBasePlcOpen_);

                    string compVer = GetFunctionLibraryVersion(libUri);
                    // Versions that come back as empty text are skipped and cannot lower or raise
                    // the maximum.
                    if (compVer.Length > 0)
                    {
                        ProductVersion compProdVer = ProductVersionFactory.GetProductVersion(compVer);

                        //Compare and update if higher
                        if (compProdVer.CompareTo(maxVerFound) > 0)
                        {
                            maxVerFound = compProdVer;
                        }
                    }
                }

                // Only major and minor are kept. For example, a highest version of major 3, minor
                // 4 gives "3.4". With no subfolders the 0.0 start value gives "0.0".
                retString = string.Format("{0}.{1}", maxVerFound.MajorVersionNumber, maxVerFound.MinorVersionNumber);
            }
            catch
            {
                retString = "";
            }

            return retString;
        }

        /// <summary>
        /// Returns the version stored in a function library description file.
        /// </summary>
        /// <param name="uri">Location of the library description file</param>
        /// <returns>A string in the form #.#</returns>
        private static string GetFunctionLibraryVersion(string uri)
        {
            string retValue = null;
            XmlDocument libPlcopenDoc = new XmlDocument();

            LoadXmlDocument(libPlcopenDoc, uri);

            // Takes the first version element found anywhere in the document.
            XmlNode retNode = libPlcopenDoc.SelectSingleNode("descendant::version");
            if (retNode != null)
            {
                retValue = retNode.InnerText.Trim();
            }

            // A missing version element yields this fixed default, so callers never receive null.
            if (retValue == null)
            {
                retValue = "2.1";
            }

            return retValue;
        }

        /// <summary>
        /// Loads an xml document without resolving external entities.
        /// </summary>
        private static void LoadXmlDocument(XmlDocument document, string uri)
        {
            // DTDs are ignored and neither the reader nor the document has a resolver, so loading
            // never fetches a DTD or external entity.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;

            document.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(uri, settings))
            {
                document.Load(reader);
            }
        }

        #endregion

        #region Firmware Minimum Verification

        /// <summary>
        /// Checks to see if the controller firmware version will permit
        /// downloading the hardware configuration.
        /// </summary>
        /// <returns>true - the hardware configuration version does not exceed the controller firmware version.
        ///          false - the hardware configuration version exceeds the controller firmware version</returns>
        internal static bool IsControllerFirmwareVersionValid(Application application, Resource resource)
        {
            // Built as ActiveProject.FullName\C\<name of resource.Parent.Parent>\R\<resource
            // name>\, the folder that holds this resource's ConfigFiles.
            ProductVersion fwVer, hwVer;

            StringBuilder sb = new StringBuilder();
            sb.Append(application.ActiveProject.FullName);
            sb.Append("\\C\\");
            sb.Append(resource.Parent.Parent.Name);
            sb.Append("\\R\\");
            sb.Append(resource.Name);
            sb.Append("\\");

            //Collect the controller firmware version from the Disco/Hardware.xml file
            try
            {
                XmlDocument discoXml = HardwareUtilities.GetDiscoHardwareXmlDocument( application, resource );
                // Any failure here, such as a missing Hardware.xml or a missing firmware version
                // node, stops the download with the "unable to verify" message.
                fwVer = ProductVersionFactory.GetProductVersion(discoXml.SelectSingleNode("descendant::controller/firmware/version").InnerText);
            }
            catch
            {
                MessageBox.Show(ProjectManagerText.UnableToVerifyFirmwareVersion, ProjectManagerText.DownloadFailed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //Collect the hardware configuration version from the UserData.xml file
            try
            {
                StringBuilder userDataPath = new StringBuilder();
                userDataPath.Append(sb.ToString());
                userDataPath.Append("ConfigFiles\\" + Ixbeza.IEC61131.IdeUtil.ConfigFilesConstants.UserDataXml);

                XmlDocument userDataXml = new XmlDocument();
                LoadXmlDocument(userDataXml, userDataPath.ToString());

                // Catch order matters. A missing UserData file or a missing actualFirmware node
                // (null InnerText access) is treated as a configuration with no version tag. It
                // falls back to the oldest supported firmware so the download is attempted, and
                // any other error aborts.
                hwVer = ProductVersionFactory.GetProductVersion(userDataXml.SelectSingleNode("descendant::versions/actualFirmware").InnerText.Trim());
            }
            //If the file is not found then it must be an original project configuration that has no version tag - attempt downloading
            catch (System.IO.FileNotFoundException)
            {
                hwVer = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
            }
            //If the version tag is missing then it must be an original project configuration - attempt downloading
            catch (System.NullReferenceException)
            {
                hwVer = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
            }
            catch
            {
                MessageBox.Show(ProjectManagerText.UnableToVerifyFirmwareVersion, ProjectManagerText.DownloadFailed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            try
            {
                //Compare these two values to verify if the controller firmware version is at least the hardware configuration version
                if (fwVer.CompareTo(hwVer) >= 0)
                {
                    return true;
                }
            }
            catch
            {
            }

            // Reached both when the firmware is lower and when the comparison threw.
            MessageBox.Show(ProjectManagerText.FirmwareVersionTooLow + "\t\n\n" + ProjectManagerText.ControllerFirmwareVersion + fwVer.ToString() + "\t\n" + ProjectManagerText.HardwareConfigurationVersion + hwVer.ToString(), ProjectManagerText.DownloadFailed, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        #endregion
    }
}
