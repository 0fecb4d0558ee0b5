using System;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Version aware class to write out ServoNetCfg.xml.  Derived for v1.1.2.3 and after
    /// </summary>
    public class MaxRetriesServoNetFileWriter : VersionSpecificServoNetFileWriter 
    {
        public MaxRetriesServoNetFileWriter(string fileName)
            : base(fileName)
        {
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.MaxRetries);
        }

        /// <summary>
        /// Version aware
        /// </summary>
        /// <param name="node"></param>
        protected override void WriteDocument( DeviceNode node )
        {
            base.WriteDocument(node);
        }

        protected override void WriteJL080( int retries )
        {
            XmlNode node = xmlDocument_.SelectSingleNode("servoNet/mlink");
            XmlNode JL080 = node.SelectSingleNode("JL080");
            
            // remove node
            if ( JL080 != null )
            {
                node.RemoveChild(JL080);
            }

            // find the first node after <mlink> in order to insert <JL080> before it
            // if there are no other nodes, need to append as the first node
            XmlNode nextNode = node.FirstChild;
            if (nextNode == null)
            {
                JL080 = node.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "JL080", ""));
            }
            else
            {
                JL080 = node.InsertBefore(xmlDocument_.CreateNode(XmlNodeType.Element, "JL080", ""), nextNode);
            }

            // don't add this element if retries <= 0
            // so that default behavior inside the kernel is used
            if ( retries > 0 )
            {
                JL080.AppendChild( xmlDocument_.CreateNode( XmlNodeType.Element, "maxRetry", "" ) ).InnerText = retries.ToString();
            }
        }

        protected override void WriteWorkTask()
        {
            XmlNode mlink = xmlDocument_.SelectSingleNode("servoNet/mlink");
            XmlNode work = mlink.SelectSingleNode("workTask");

            // remove node if on an older firmware
            if (work != null)
            {
                mlink.RemoveChild(work);
            }
        }
    }
}
