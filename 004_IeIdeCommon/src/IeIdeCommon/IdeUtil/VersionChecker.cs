/*
 * Checks whether a project was saved by a newer IDE, comparing the ide version in the project's
 * user data XML with a given version. By default, that version is the executing assembly's
 * version.
 */
using System;
using System.Reflection;
using System.Xml;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class VersionChecker
    {
        private ProductVersion currentIdeVersion_;

        public VersionChecker()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;

            currentIdeVersion_ = new ProductVersion(version.ToString());
        }

        public VersionCheckData GetProjectNewerThanIdeData(string directory)
        {
            return GetProjectNewerData(directory, currentIdeVersion_);
        }

        public VersionCheckData GetProjectNewerData(string directory, ProductVersion version)
        {
            ProductVersion projectVersion = GetProjectVersion(directory);

            // The arguments are: whether the project is newer, the project version, the version
            // compared against, and the current IDE version.
            return new VersionCheckData(
                (projectVersion.CompareTo(version) > 0), projectVersion.ToString(),
                version.ToString(), currentIdeVersion_.ToString());
        }

        private ProductVersion GetProjectVersion(string directory)
        {
            // A file with no versions or ide node is treated as the oldest supported version. A
            // missing file makes Load throw.
            string offlineIdeVersion = VersionNumbers.Ide.OldestSupported;
       
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(directory + @"\" + ConfigFilesConstants.UserDataXml);
            XmlNode versionsNode = xmlDocument.SelectSingleNode("descendant::versions");

            if (versionsNode != null)
            {
                XmlNode ideNode = versionsNode.SelectSingleNode("ide");
                if (ideNode != null)
                {
                    offlineIdeVersion = ideNode.InnerText;
                }
            }

            return new ProductVersion(offlineIdeVersion);
        }
    }
}
