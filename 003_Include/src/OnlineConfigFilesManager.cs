/*
 * Carries out configuration file work directly on the controller through rmiManager_. This covers
 * deleting or copying the Disco and Startup directories, uploading and downloading XML files, and
 * preparing directories. It also fills device parameters by reading local XML files under
 * configFilesLocation_. Values are picked out with each parameter's XPath, after substituting the
 * node's number where the path contains the node-number token.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RMI;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.IdeMotion
{
    public class OnlineConfigFilesManager : ConfigFilesManager
    {
        public override void DeleteDisco()
        {
            rmiManager_.Controller.ConfigManager.DeleteDir(Locations.Controller.Disco);
        }

        public override void DeleteStartup()
        {
            rmiManager_.Controller.ConfigManager.DeleteDir(Locations.Controller.Startup);
        }

        /// <summary>
        /// The controller's current directory is saved first and restored last, because WriteFile
        /// is given bare file names that are resolved against Disco while it is current. Startup is
        /// created first if it is missing, so the three writes have a target.
        /// </summary>
        public override void CopyDiscoToStartup()
        {
            string currentDirectory = rmiManager_.Controller.ConfigManager.GetCurrentDir();
            if (!rmiManager_.Controller.ConfigManager.VerifyDir(Locations.Controller.Startup))
            {
                rmiManager_.Controller.ConfigManager.CreateDir(Locations.Controller.Startup);
            }
            rmiManager_.Controller.ConfigManager.SetCurrentDir(Locations.Controller.Disco);
            rmiManager_.Controller.ConfigManager.WriteFile(ConfigFilesConstants.HardwareXml, Locations.Controller.Startup);
            rmiManager_.Controller.ConfigManager.WriteFile(ConfigFilesConstants.AxisXml, Locations.Controller.Startup);
            rmiManager_.Controller.ConfigManager.WriteFile(ConfigFilesConstants.IoXml, Locations.Controller.Startup);
            rmiManager_.Controller.ConfigManager.SetCurrentDir(currentDirectory);
        }

        /// <summary>
        /// The upload reports success as an empty error string. Any other text is raised as an
        /// exception carrying that text.
        /// </summary>
        public override void PutXmlFiles(string localLocation, string controllerLocation)
        {
            string errorCode = rmiManager_.Controller.ConfigUtility.UploadFile(localLocation, controllerLocation);
            if (!"".Equals(errorCode))
            {
                throw new Exception("Upload .xml Failed: " + errorCode);
            }
        }

        public override void PutDrivePnXmlFiles(string localLocation, string controllerLocation)
        {
            string errorCode = rmiManager_.Controller.ConfigUtility.UploadFileToUserDirectory(localLocation, controllerLocation);
            if (!"".Equals(errorCode))
            {
                throw new Exception("Upload .xml Failed: " + errorCode);
            }
        }

        /// <summary>
        /// An empty read leaves the local file untouched. Otherwise the content is parsed as XML
        /// with no resolver, so external references are not fetched, and then saved to
        /// localFilePath; malformed content throws from LoadXml.
        /// </summary>
        public override void GetDrivePnXmlFiles(string localFilePath, string fileName, string controllerLocation)
        {
            string content = rmiManager_.Controller.ConfigUtility.ReadFileFromUserDirectory(fileName, controllerLocation);
            if (content.Length > 0)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(content);
                doc.Save(localFilePath);
            }
        }

        public override void CleanDrivePnXmlDirectory(string controllerLocation)
        {
            // The path is plain string concatenation, so controllerLocation must carry any
            // separator that the user directory prefix lacks.
            rmiManager_.Controller.ArchiveUtility.CleanArchiveUserDirectory(Locations.Controller.UserDirectory + controllerLocation);
        }

        public override bool VerifyDirectory(string controllerLocation)
        {
            return rmiManager_.Controller.ConfigManager.VerifyDir(controllerLocation);
        }

        /// <summary>
        /// Returns true only if the directory exists after the create attempt. On success the
        /// controller's current directory becomes Startup, whatever location was passed.
        /// </summary>
        public override bool SetupDirectory(string controllerLocation)
        {
            if (!rmiManager_.Controller.ConfigManager.VerifyDir(controllerLocation))
            {
                rmiManager_.Controller.ConfigManager.CreateDir(controllerLocation);
            }
            if (rmiManager_.Controller.ConfigManager.VerifyDir(controllerLocation))
            {
                rmiManager_.Controller.ConfigManager.SetCurrentDir(Locations.Controller.Startup);
                return true;
            }
            return false;
        }

        #region Parameter determination

        /// <summary>
        /// Sets every XML-file parameter of each node from its configured file and XPath. Either a
        /// list or a single node may be given; the list wins when both are present. The loaded
        /// document is reused while consecutive parameters name the same file, so files that
        /// alternate are reloaded each time.
        /// </summary>
        public override void ReadAllXmlParams(List<DeviceNode> nodes, DeviceNode oneNode)
        {
            XmlDocument doc = null;
            string lastFileName = null;
            List<DeviceNode> nodeList = null;

            //Either list or single node can be null, but never both
            if ((nodes == null) && (oneNode == null)) return;

            // A lone node is wrapped in a list, so one loop serves both call forms.
            if (nodes == null)
            {
                nodeList = new List<DeviceNode>();
                nodeList.Add(oneNode);
            }
            else
            {
                nodeList = nodes;
            }

            foreach (DeviceNode node in nodeList)
            {
                IEnumerator<IDeviceInstanceParameter> instanceParamEnumerator = node.NonPnIterator();
                while (instanceParamEnumerator.MoveNext())
                {
                    if (instanceParamEnumerator.Current.DeviceParameter.IsXmlFileParam)
                    {
                        IDeviceInstanceParameter parameter = instanceParamEnumerator.Current;
                        string xPath = parameter.DeviceParameter.XPath;
                        // The null check comes first, so lastFileName is never compared while
                        // still null.
                        if (doc == null || lastFileName.CompareTo(parameter.DeviceParameter.XmlFileName) != 0)
                        {
                            doc = new XmlDocument();
                            doc.Load(configFilesLocation_ + parameter.DeviceParameter.XmlFileName);
                            lastFileName = parameter.DeviceParameter.XmlFileName;
                        }
                        // For example, if the node's node-number parameter reads "3", each
                        // occurrence of the token in the XPath becomes 3 before the lookup.
                        if (parameter.DeviceParameter.XPath.Contains(XPathSubstitutions.NodeNumber))
                        {
                            xPath = parameter.DeviceParameter.XPath.Replace(
                                    XPathSubstitutions.NodeNumber,
                                    node.GetInstanceParameterAsString(ParameterNumbers.NodeNumber));
                        }
                        // If the XPath matches nothing, SelectSingleNode returns null and reading
                        // InnerText throws NullReferenceException.
                        parameter.SetValue(doc.SelectSingleNode(xPath).InnerText);
                    }
                }
            }
        }

        /// <summary>
        /// Single-parameter form of the read above. It loads the file fresh on every call, applies
        /// the same node-number substitution and has the same throw when no node matches.
        /// </summary>
        public override void ReadXmlParam(IDeviceInstanceParameter parameter, DeviceNode node)
        {
            string xPath = parameter.DeviceParameter.XPath;
            XmlDocument doc = new XmlDocument();
            doc.Load(configFilesLocation_ + parameter.DeviceParameter.XmlFileName);
            if (parameter.DeviceParameter.XPath.Contains(XPathSubstitutions.NodeNumber))
            {
                xPath = parameter.DeviceParameter.XPath.Replace(
                        XPathSubstitutions.NodeNumber,
                        node.GetInstanceParameterAsString(ParameterNumbers.NodeNumber));
            }
            parameter.SetValue(doc.SelectSingleNode(xPath).InnerText);
        }

        #endregion
    }
}
