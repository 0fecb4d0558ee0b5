/*
 * Base for writers of one network section, holding the I/O document passed in and its product
 * version.
 */
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;


namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class NetworkIoFileWriter
    {
        protected XmlDocument xmlDocument_;
        protected ProductVersion version_;


        public NetworkIoFileWriter(XmlDocument document, ProductVersion version)
        {
            xmlDocument_ = document;
            version_ = version;
        }
    }
}
