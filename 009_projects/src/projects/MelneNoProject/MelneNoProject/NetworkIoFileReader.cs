/*
 * Base for readers of one network section of an I/O document that is already loaded, holding that
 * document and its product version and offering helpers that read a remote node's id and IP
 * address.
 */
using System;
using Ixbeza.IEC61131.NetworkModel;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;
using System.Net;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class NetworkIoFileReader
    {

        protected XmlDocument xmlDocument_;
        protected ProductVersion version_;

        public NetworkIoFileReader(XmlDocument document, ProductVersion version)
        {
            xmlDocument_ = document;
            version_ = version;
        }

        protected virtual UInt16 GetId(XmlNode remoteNode)
        {
            XmlNode idNode = remoteNode.SelectSingleNode("id");
            UInt16 id = 0;
            if (idNode != null)
            {
                // Convert.ToUInt16 throws on non-numeric text or values above 65535; when there is
                // no id child the method returns 0.
                id = System.Convert.ToUInt16(idNode.InnerText);
            }
            return id;
        }

        protected virtual IPAddress GetIPAddress(XmlNode remoteNode)
        {
            IPAddress address = null;
            XmlNode addressNode = remoteNode.SelectSingleNode("ipAddr");
            if (addressNode != null)
            {
                byte[] bytes = IpAddressUtilities.StringToBytes(addressNode.InnerText);
                // IPAddress accepts only 4 or 16 bytes; when there is no ipAddr child the method
                // returns null.
                address = new IPAddress(bytes);
            }
            return address;
        }
    }
}
