/*
 * Loads XML documents either from a controller over HTTP or from a file in a project directory.
 * Both methods turn off the document's XmlResolver, so external resources named in the XML are not
 * fetched while loading. The online method reports failure by returning null and never throws; the
 * offline method lets load errors reach the caller.
 */
using System.IO;
using System.Xml;
using System.Text;

using Ixbeza.IEC61131.RemoteProject;
using ADELib;

using System.Net;

/// <summary>
/// A file that contains all functions that parse XML or return an XML document
/// </summary>
namespace Ixbeza.IEC61131.IdeUtil
{
    public static class XmlUtilities
    {
        /// <summary>
        /// Get XML Document from the controller
        /// </summary>
        public static XmlDocument GetOnlineXmlDocument(Application application, Resource resource, string fileName)
        {
            const string backSlash = "\\";
	
            Stream stream = null;
            XmlDocument document = null;

            try
            {
                // For project "D:\Proj", a resource "Res" whose grandparent is named "Cfg" gives
                // "D:\Proj\C\Cfg\R\Res\", and the settings file becomes
                // "D:\Proj\C\Cfg\R\Res\Res.set".
                StringBuilder projectPath = new StringBuilder();
                projectPath.Append(application.ActiveProject.FullName);
                projectPath.Append(backSlash);
                projectPath.Append("C");
                projectPath.Append(backSlash);
                projectPath.Append(resource.Parent.Parent.Name);
                projectPath.Append(backSlash);
                projectPath.Append("R");
                projectPath.Append(backSlash);
                projectPath.Append(resource.Name);
                projectPath.Append(backSlash);

                StringBuilder fileLocation = new StringBuilder();
                fileLocation.Append(projectPath.ToString());
                fileLocation.Append(resource.Name);
                fileLocation.Append(".set");

                IPAddress iPAddress = ResourceIP.GetResourceIP(fileLocation.ToString());
                StringBuilder file = new StringBuilder();
                file.Append("http://");
                file.Append(iPAddress.ToString());
                file.Append("/");
                file.Append(fileName);

                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(file.ToString());
                stream = httpWebRequest.GetResponse().GetResponseStream();

                // The document is assigned before Load, so if Load throws the caller gets an empty
                // XmlDocument rather than null; any failure before this line leaves document null.
                document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(stream);

            }
            catch
            {
                //Do nothing if cannot execute
            }

            // The stream is closed after the try block, so it is also closed when loading failed
            // after the response arrived.
            if (stream != null)
            {
                stream.Close();
            }

            return document;
	
        }

        /// <summary>
        /// Get XML Document from Project
        /// </summary>
        public static XmlDocument GetOfflineXmlDocument(string directory, string fileName)
        {
            const string backSlash = "\\";

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            // A missing file or malformed XML throws from here to the caller, unlike
            // GetOnlineXmlDocument.
            document.Load(directory + backSlash + fileName);

            return document;
	
        }
    }
}
