/*
 * Loads XML from a URI and returns the trimmed text of the first node matching an XPath.
 */
using System;
using System.Xml;

namespace GalroDex
{
    public static class XmlUtilities
    {
        public static string GetValue(string uri, string path)
        {
            // Any failure, including a failed load or no matching node, returns the fixed string
            // "2.1".
            try
            {
                XmlDocument doc = new XmlDocument();
                // External DTDs and entities are not fetched.
                doc.XmlResolver = null;
                doc.Load(uri);
                XmlNode node = doc.SelectSingleNode(path);
                return node.InnerText.Trim();
            }
            catch { return "2.1"; }
        }
    }
}
