using System;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Class to read ServoNetCfg.xml data.  Derived for v1.1.2.3 and after
    /// </summary>
    public class MaxRetriesServoNetFileReader : BasicServoNetFileReader
    {
        public MaxRetriesServoNetFileReader(string fileName)
            : base(fileName)
        {
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.MaxRetries);
        }

        public override int ReadMaxRetries()
        {
            // example from real file:
            // <JL080>
            //    <maxRetry>1</maxRetry>
            // </JL080>
            XmlNode node = xmlDocument_.SelectSingleNode("servoNet/mlink");
            XmlNode JL080 = node.SelectSingleNode("JL080");

            // if the node doesn't exist, then use the base implementation
            if (JL080 != null )
            {
                XmlNode maxRetry = JL080.SelectSingleNode( "maxRetry" );
                if (maxRetry != null)
                {
                    int result = 0;
                    result = Convert.ToInt32( maxRetry.InnerText );

                    // clamp range as per requirements :
                    if ( result < 0 )
                    {
                        result = 0;
                    }
                    if ( result > 4 )
                    {
                        result = 4;
                    }
                    return result;
                }
            }

            // else go down the chain on this read only
            return base.ReadMaxRetries();
        }
    }
}
