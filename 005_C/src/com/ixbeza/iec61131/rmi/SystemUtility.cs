using System;
using System.IO;
using System.Net;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <summary>
    /// System Utility
    /// </summary>
    public class SystemUtility : ISystemUtility
    {
        protected const string URI_FORMAT_BASE_ = "http://{0}/post/setup/sram.html";

        protected Ixbeza.IEC61131.RMI.Util.Connection connection_;

        public SystemUtility(Ixbeza.IEC61131.RMI.Util.Connection c)
        {
            connection_ = c;
        }

        /// <summary>
        /// Post the initialize SRAM command.
        /// <p><b>Returns</b></p>
        /// XML that represents the status of the command.
        /// </summary>
        protected string PostInitializeSRAM()
        {
            try
            {
                HttpWebRequest r =
                    (HttpWebRequest)
                    WebRequest.Create(string.Format(URI_FORMAT_BASE_, connection_.IpAddress));
                r.Method = "POST";
                r.ContentType = "application/x-www-form-urlencoded";
                r.Headers.Add("Accept-Encoding", "gzip, deflate");
                r.Headers.Add("Cache-Control", "no-cache");
                r.KeepAlive = true;
                string body = "method_invocation=<?xml version=\"1.0\"?>";
                body += "<webPost function=\"initializeSRAM\">";
                body += "</webPost>\r\n";
                byte[] b = System.Text.Encoding.UTF8.GetBytes(body);
                r.ContentLength = b.Length;
                Stream s = r.GetRequestStream();
                s.Write(b, 0, b.Length);
                s.Close();
                r.ContentType = "";
                r.KeepAlive = true;

                HttpWebResponse response = (HttpWebResponse)r.GetResponse();
                if (r.HaveResponse)
                {
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    return sr.ReadToEnd();
                }
                return "";
            }
            catch (WebException e)
            {
                return e.Message;
            }
            catch (Exception w)
            {
                return w.Message;
            }
        }

        /// <summary>
        /// Initializes SRAM.
        /// This function resets static RAM variable to their default settings.Therefore, 
        /// the buffer-type instruction can be used as the next PAC program is started 
        /// at the time of program download.
        /// </summary>
        public void InitializeSRAM()
        {
            PostInitializeSRAM();
        }
    }
}
